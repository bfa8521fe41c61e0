// Stand-in for the outside services and packages that the game calls: the skinned-sprite package (Anima2D),
// the analytics SDK's wrapper (GameAnalyticsSDK) and the ad service (UnityEngine.Advertisements).
// They send nothing anywhere: each records what it is handed, so a test can read it, and writes it to the log.
using System.Collections.Generic;
using UnityEngine;

namespace Anima2D
{
    public class SpriteMeshInstance : Component { }
}

namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus { Undefined, Start, Complete, Fail }

    public static class GameAnalytics
    {
        public static void NewDesignEvent(string eventName, float eventValue) =>
            Wrapper.GA_Wrapper.Record("design", eventName, null, null, eventValue, null);
    }
}

namespace GameAnalyticsSDK.Wrapper
{
    public sealed class AnalyticsEvent
    {
        public string kind, tier1, tier2, tier3;
        public float? value;
        public IDictionary<string, object> fields;
        public override string ToString() => $"{kind} {tier1}/{tier2}/{tier3} {value}";
    }

    public static class GA_Wrapper
    {
        public static readonly List<AnalyticsEvent> events = new List<AnalyticsEvent>();

        internal static void Record(string kind, string t1, string t2, string t3, float? value, IDictionary<string, object> fields)
        {
            var e = new AnalyticsEvent { kind = kind, tier1 = t1, tier2 = t2, tier3 = t3, value = value, fields = fields };
            events.Add(e);
            Debug.Log("[analytics] " + e);
        }

        public static void AddProgressionEvent(GAProgressionStatus status, string p1, string p2, string p3, IDictionary<string, object> fields) =>
            Record(status.ToString(), p1, p2, p3, null, fields);

        public static void AddProgressionEventWithScore(GAProgressionStatus status, string p1, string p2, string p3, int score, IDictionary<string, object> fields) =>
            Record(status.ToString(), p1, p2, p3, score, fields);
    }
}

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static readonly List<string> shown = new List<string>();
        public static void Show(string placementId = "video")
        {
            shown.Add(placementId);
            Debug.Log("[ads] shown " + placementId);
        }
    }
}
