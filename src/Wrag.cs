/// <summary>
/// Enemy kinds. The name of each is the name of its prefab under Resources/Enemies and is looked for in an
/// enemy's object name, in this order, so no name may contain an earlier one.
/// </summary>
public enum Wrag
{
    Enemy1,
    Enemy2,
    Enemy3,
    Armored,
    Ranger,
    Flames,
    Dic,
    Minion,
    Boss
}
