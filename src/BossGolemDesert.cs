/// <summary>
/// The desert golem: a BossEnemy whose sand wave (SandWaveHelper) stuns and blows the player away.
/// </summary>
public class BossGolemDesert : BossEnemy
{
}
