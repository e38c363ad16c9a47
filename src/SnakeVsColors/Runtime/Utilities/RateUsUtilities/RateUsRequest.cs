/*
 * Decides whether to show a rate-us popup, either after a level or in the main menu. Both paths
 * skip when the last display was under a day ago, then apply their own gate, and ask the PSDK
 * wrapper for the prompt. Only when that request reports success do they send a UI event and
 * activate the given popup.
 */
using System;
using HyperCasualCore.Runtime.Utilities;
using HyperCasualCore.Runtime.Utilities.PsdkSupport;
using SnakeVsColors.Logging;
using SnakeVsColors.Runtime.Data;
using UnityEngine;

namespace SnakeVsColors.Runtime.Utilities.RateUsUtilities
{
    public static class RateUsRequest
    {
        public static PSDKWrapper PSDK => Singleton<PSDKWrapper>.Instance;
        public static bool WasDisplayedToday() => GetLastTimeDisplayed().AddDays( 1 ) >= DateTime.Now;
        /// <summary>
        /// A missing stored time defaults to two days ago, so a player with no recorded display is
        /// never treated as shown today.
        /// </summary>
        public static DateTime GetLastTimeDisplayed() => TTPlayerPrefs.GetDateTime( "RateUsOfferedTime", DateTime.Now.AddDays( -2 ) );

        public static void InEndLevel( GameObject popup, int level )
        {
            if (WasDisplayedToday())
                return;

            // Only level 4 and above can reach the request, e.g. level 3 returns here.
            if (level < 4)
                return;

            var showed = PSDK.RequestRateUsLargeSatisfactionPoint();

            if (!showed)
                return;

            SendDeltaEvent.uiInteraction_RateUsPopup();
            popup.SetActive( true );
        }

        public static void InMainMenu( GameObject popup )
        {
            if (WasDisplayedToday())
                return;

            if (!LastRunWasEndless())
                return;

            // The menu prompt needs more than 6 segments passed, so 7 qualifies and 6 does not.
            if (ScoreManager.Instance.SegmentsPassed <= 6)
                return;

            var showed = PSDK.RequestRateUsLargeSatisfactionPoint();

            if (!showed)
                return;

            SendDeltaEvent.uiInteraction_RateUsPopup();
            popup.SetActive( true );
        }

        static bool LastRunWasEndless()
        {
            // Checking HasKey first means a player with no saved run is never treated as having
            // played endless.
            return PlayerPrefs.HasKey( "missionType" ) && GameUtilities.RunStatistics.GetSavedMissionType() == "endless";
        }
    }
}
