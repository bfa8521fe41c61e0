/*
 * Checks localisation and analytics. LanguageFitter swaps known label text for the system language
 * and leaves other text alone, and level start and progression events end up in the SDK wrapper's
 * event list.
 */
using GameAnalyticsSDK;
using GameAnalyticsSDK.Events;
using GameAnalyticsSDK.Wrapper;
using TMPro;
using UnityEngine;
using Xunit;

public class LanguageAndAnalyticsTests : LevelTest
{
    [Fact]
    public void LabelsTakeThePlayersLanguageAndUntranslatedTextStays()
    {
        var language = Application.systemLanguage;
        // The system language is restored in finally, so later tests see the original one even
        // after a failed assertion.
        try
        {
            Application.systemLanguage = SystemLanguage.Russian;
            var play = new GameObject("Play", typeof(TextMeshProUGUI));
            play.GetComponent<TextMeshProUGUI>().text = "PLAY";
            play.AddComponent<LanguageFitter>();
            var name = new GameObject("Name", typeof(TextMeshProUGUI));
            name.GetComponent<TextMeshProUGUI>().text = "Grim";
            name.AddComponent<LanguageFitter>();
            Host.Frame();
            // PLAY has a Russian translation and is replaced. Grim has none and stays. Under
            // English, SHOP stays as written.
            Assert.Equal("ИГРАТЬ", play.GetComponent<TextMeshProUGUI>().text);
            Assert.Equal("Grim", name.GetComponent<TextMeshProUGUI>().text);

            Application.systemLanguage = SystemLanguage.English;
            var shop = new GameObject("Shop", typeof(TextMeshProUGUI), typeof(LanguageFitter));
            shop.GetComponent<TextMeshProUGUI>().text = "SHOP";
            Host.Frame();
            Assert.Equal("SHOP", shop.GetComponent<TextMeshProUGUI>().text);
        }
        finally { Application.systemLanguage = language; }
    }

    [Fact]
    public void TheGamesEventsAndProgressionEventsReachTheAnalyticsSdk()
    {
        ShopManager.coins = 12;
        // Coins are set before Timed, so the All Coins event sent as the level starts reports 12.
        Timed();
        Assert.Contains(GA_Wrapper.events, e => e.kind == "design" && e.tier1 == "Map Number0" && e.value == 0);
        Assert.Contains(GA_Wrapper.events, e => e.tier1 == "All Coins" && e.value == 12);

        // A completed progression event keeps its status, tiers and score, with the score as a
        // float. The start event without a score records null.
        GA_Progression.NewEvent(GAProgressionStatus.Complete, "World 1", "Map 1", 300, null);
        GA_Progression.NewEvent(GAProgressionStatus.Start, "World 1", null);
        var scored = GA_Wrapper.events[GA_Wrapper.events.Count - 2];
        Assert.Equal(("Complete", "World 1", "Map 1", null, 300f), (scored.kind, scored.tier1, scored.tier2, scored.tier3, scored.value));
        Assert.Null(GA_Wrapper.events[GA_Wrapper.events.Count - 1].value);
    }
}
