/// <summary>
/// класс для передачи аргументов в событие EnemyDestroyed
/// </summary>
public class EnemyDestroyedEventData
{
    //количество exp, которое выпадет
    public int exp;
    //количество монет, которое выпадет
    public int coins;
    //количество уровня оружия, которое выпадет
    public int expWeapon = 1;

    /// <summary>
    /// expWeapon is not set here and stays 1 unless assigned afterwards.
    /// </summary>
    public EnemyDestroyedEventData(int Exp, int Coins)
    {
        exp = Exp;
        coins = Coins;
    }
}
