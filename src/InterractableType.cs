/// <summary>
/// What the player can do with an object in range. A living creature reports npc, which is Enemy,
/// and its corpse npc_corpse, which is Food, so it is attacked alive and eaten dead.
/// </summary>
public enum InterractableType
{
    Food,
    Enemy,
    Ally,
    npc = Enemy,
    npc_corpse = Food
}
