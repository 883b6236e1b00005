using UnityEngine;

/// <summary>
/// Empty MonoBehaviour.
/// </summary>
public class MissionParseKeyValuePairs : MonoBehaviour
{
}
