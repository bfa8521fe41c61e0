using GameAnalyticsSDK;

/// <summary>
/// The game's own analytics calls, handed to the analytics SDK as design events.
/// </summary>
public static class Analytics
{
    public static void AddAnalEvent(string eventName, int value = 0)
    {
        GameAnalytics.NewDesignEvent(eventName, value);
    }
}
