/*
 * Builds the in-level UI scenes and the shared rate-us popup. These include a touch area, a revive
 * HUD whose countdown, revive and offline panels are wired to its click handlers, and a run score
 * label. Debug-UI adds two labels for segment name and count. The end-level screen has a
 * completion label, a next-level press target and its own rate-us popup.
 */
using HyperCasualCore.Runtime.Components.InputComponents;
using HyperCasualCore.Runtime.Utilities.PsdkSupport;
using SnakeVsColors.Runtime.Components.InterfaceComponents;
using UnityEngine;

namespace Play
{
    // The additive "Level-UI" and "Debug-UI", the "EndLevel-UI" scene and the rate-us popup.
    public static class UiScenes
    {
        public static void BuildLevelUi()
        {
            new GameObject("TouchArea").AddComponent<TouchArea>();

            // Active at load so that Awake publishes it; only its panels show and hide.
            var hud = new GameObject("ReviveHud").AddComponent<ReviveHud>();
            var countdown = Parts.Label("Countdown", hud.transform, "Continue?");
            hud.reviveCounter = countdown.gameObject.AddComponent<ReviveCountdownProgressBar>();
            Parts.Clickable("Watch", countdown.transform, "Watch video", hud.WatchRVForContinueButtonClicked);
            Parts.Clickable("Skip", countdown.transform, "No thanks", hud.SkipReviveClicked);
            // Only the countdown panel starts hidden; the revive and offline panels are left
            // active.
            countdown.gameObject.SetActive(false);
            hud.tapAfterRVHud = Parts.Clickable("Revive", hud.transform, "Tap to revive", hud.TapAfterRVHudClicked).gameObject;
            hud.noInternetHud = Parts.Label("NoInternet", hud.transform, "No internet connection").gameObject;
            Parts.Clickable("OK", hud.noInternetHud.transform, "OK", hud.NoInternetOkButtonClicked);

            var score = new GameObject("RunScore").AddComponent<RunScoreDisplay>();
            score.Display = Parts.Label("Score", score.transform, "0");
        }

        public static void BuildDebugUi()
        {
            var name = Parts.Label("SegmentName", null, "");
            // Display is the same Text the component sits on.
            name.gameObject.AddComponent<SegmentNameDisplay>().Display = name;
            var count = Parts.Label("SegmentCount", null, "");
            count.gameObject.AddComponent<SegmentCountDisplay>().Display = count;
        }

        public static void BuildEndLevelUi()
        {
            var end = new GameObject("EndLevel").AddComponent<EndLevelUI>();
            end.LevelCompleteDisplay = Parts.Label("LevelComplete", end.transform, "Level {0} Complete");
            end.StartNextLevel = Parts.Pressable("Next", end.transform, "Next level");
            // The end screen gets its own popup instance, separate from the main menu's.
            end.rateusHud = RateUsPopup(end.transform).gameObject;
        }

        public static RateUsHud RateUsPopup(Transform parent)
        {
            var hud = Parts.Label("RateUs", parent, "Enjoying the game? Rate us!").gameObject.AddComponent<RateUsHud>();
            Parts.Clickable("Rate", hud.transform, "Rate", hud.RateButtonClicked);
            Parts.Clickable("Later", hud.transform, "Later", hud.LaterButtonClicked);
            Parts.Clickable("Never", hud.transform, "Never", hud.NoThanksButtonClicked);
            return hud;
        }
    }
}
