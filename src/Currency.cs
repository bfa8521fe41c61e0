/// <summary>
/// What a shop item is paid with.
/// </summary>
public enum Currency
{
    Coins = 0,
    Fearters
}
