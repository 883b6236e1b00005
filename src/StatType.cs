/// <summary>
/// The player's upgradable stats, in the order of UpgradeBox's buttons (0, 1, 2).
/// </summary>
public enum StatType
{
    health,
    energy,
    hunger
}
