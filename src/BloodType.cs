/// <summary>
/// Blood effects: a splash on a hit, a burst on a finishing blow, flowing blood from a torn-off part.
/// </summary>
public enum BloodType
{
    Splash,
    Burst,
    Flows
}
