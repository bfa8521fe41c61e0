/// <summary>
/// Where a finishing blow throws the body.
/// </summary>
public enum DirectionRagdoll
{
    Up,
    Right,
    Left
}
