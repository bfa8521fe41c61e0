using UnityEngine.Advertisements;

/// <summary>
/// The game's ads: countSession counts restarts and returns to the maps; ShowAds hands on to the ad service.
/// </summary>
public static class Advertising
{
    public static int countSession;

    public static void ShowAds()
    {
        Advertisement.Show();
    }
}
