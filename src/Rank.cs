/// <summary>
/// An enemy's strength class.
/// </summary>
public enum Rank
{
    Weak,
    Normal,
    Strong,
    Boss
}
