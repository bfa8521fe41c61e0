/// <summary>
/// Pooled hit effects; each name is its prefab's path under Resources.
/// </summary>
public enum Poolable
{
    SplashHitWave,
    SplashHit_1,
    SplashHit_2,
    SplashHit_3,
    SplashHit_4,
    SplashHit_5
}
