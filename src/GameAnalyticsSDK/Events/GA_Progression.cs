using System.Collections;
using System.Collections.Generic;
using GameAnalyticsSDK.Wrapper;

using UnityEngine;

namespace GameAnalyticsSDK.Events
{
    /// <summary>
    /// The overloads differ only in how many progression tiers are filled and whether a score is
    /// sent; all of them go through CreateEvent.
    /// </summary>
    public static class GA_Progression
    {
        /// <summary> 
        /// a progression event indicating a status about the player’s attempted progression through the game. 
        /// </summary>
        public static void NewEvent(GAProgressionStatus progressionStatus, string progression01, IDictionary<string, object> fields)
        {
            // Unused tiers are passed as null; these overloads only let a later tier be set
            // together with the earlier ones.
            CreateEvent(progressionStatus, progression01, null, null, null, fields);
        }
        /// <summary> 
        /// a progression event indicating a status about the player’s attempted progression through the game. 
        /// </summary>
        public static void NewEvent(GAProgressionStatus progressionStatus, string progression01, string progression02, IDictionary<string, object> fields)
        {
            CreateEvent(progressionStatus, progression01, progression02, null, null, fields);
        }
        /// <summary> 
        /// a progression event indicating a status about the player’s attempted progression through the game. 
        /// </summary>
        public static void NewEvent(GAProgressionStatus progressionStatus, string progression01, string progression02, string progression03, IDictionary<string, object> fields)
        {
            CreateEvent(progressionStatus, progression01, progression02, progression03, null, fields);
        }

        /// <summary> 
        /// a progression event indicating a status about the player’s attempted progression through the game. 
        /// </summary>
        public static void NewEvent(GAProgressionStatus progressionStatus, string progression01, int score, IDictionary<string, object> fields)
        {
            // The int score converts to int?, so CreateEvent can tell "no score" (null) apart from
            // a score of zero.
            CreateEvent(progressionStatus, progression01, null, null, score, fields);
        }

        /// <summary> 
        /// a progression event indicating a status about the player’s attempted progression through the game. 
        /// </summary>
        public static void NewEvent(GAProgressionStatus progressionStatus, string progression01, string progression02, int score, IDictionary<string, object> fields)
        {
            CreateEvent(progressionStatus, progression01, progression02, null, score, fields);
        }
        /// <summary> 
        /// a progression event indicating a status about the player’s attempted progression through the game. 
        /// </summary>
        public static void NewEvent(GAProgressionStatus progressionStatus, string progression01, string progression02, string progression03, int score, IDictionary<string, object> fields)
        {
            CreateEvent(progressionStatus, progression01, progression02, progression03, score, fields);
        }

        /// <summary>
        /// A null score sends a progression event without a score; any value, including 0, goes
        /// through the with-score call.
        /// </summary>
        static void CreateEvent(GAProgressionStatus progressionStatus, string progression01, string progression02, string progression03, int? score, IDictionary<string, object> fields)
        {
            if (score != null)
            {
                // The cast unwraps the nullable score; this branch runs only when the score holds
                // a value.
                GA_Wrapper.AddProgressionEventWithScore(progressionStatus, progression01, progression02, progression03, (int)score, fields);
            }
            else
            {
                GA_Wrapper.AddProgressionEvent(progressionStatus, progression01, progression02, progression03, fields);
            }
        }
    }
}
