/// <summary>
/// A map's clock in minutes, seconds and milliseconds: counts up on the endless map and down on a timed one,
/// where it stops at exactly zero.
/// </summary>
public class GameTime2
{
    public int Minute;
    public int Second;
    public int Millisecond;

    float carry;

    public void AddTime(float seconds)
    {
        Set(Total() + Take(seconds));
    }

    public void DeleteTime(float seconds)
    {
        int left = Total() - Take(seconds);
        Set(left > 0 ? left : 0);
    }

    public string FormattedTime()
    {
        return string.Format("{0:00}:{1:00}:{2:000}", Minute, Second, Millisecond);
    }

    int Total()
    {
        return (Minute * 60 + Second) * 1000 + Millisecond;
    }

    int Take(float seconds)
    {
        carry += seconds * 1000;
        int whole = (int)carry;
        carry -= whole;
        return whole;
    }

    void Set(int milliseconds)
    {
        Minute = milliseconds / 60000;
        Second = milliseconds / 1000 % 60;
        Millisecond = milliseconds % 1000;
    }
}
