using UnityEngine;

/// <summary>
/// Anything the player's searcher can find in range: food, creatures and allies.
/// </summary>
public interface IInterractable
{
    InterractableType interractale_type { get; }
    MonoBehaviour GetMB();
}
