/// <summary>
/// The player's stats that learning points upgrade.
/// </summary>
public enum Property
{
    HealthPoint,
    HealthRegen,
    Armor,
    DamageFactor
}
