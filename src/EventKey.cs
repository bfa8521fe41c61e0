/// <summary>
/// The game's events, raised and heard through EventSystem.
/// </summary>
public enum EventKey
{
    StartGame,
    GameOver,
    LevelCompleted,
    PlayerDestroy,
    EnemyDestroyed,
    DamageOnPlayer,
    DamageOnBoss,
    UpdateRagePoint,
    LearningPointsEnded,
    LearningPointsReset
}
