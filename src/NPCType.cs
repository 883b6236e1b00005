/// <summary>
/// Creature kinds; the names double as task keys.
/// </summary>
public enum NPCType
{
    Fish_Clown,
    Eel,
    Garfish,
    Gruper,
    Tuna,
    Turtle,
    Shark,
    Whale,
    Orca
}
