/// <summary>
/// What a mission asks for; the names are the first field of a line in the missions text.
/// </summary>
public enum TaskAction
{
    Eat,
    Kill,
    Reach,
    Save,
    Bring,
    Take,
    WatchBattle
}
