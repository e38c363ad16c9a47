/*
 * Runs the revive-by-rewarded-video flow against PSDKWrapper and a LevelDriver. StartCount logs an
 * impression and starts the countdown bar. Expiry, skip, a failed video or dismissing the
 * no-internet notice each end in levelDriver.ReviveRVNotWatched with different flags. A successful
 * video instead shows tapAfterRVHud, and clicking it calls ReviveRVWatchedSuccessfully. The
 * connection is checked before any video is requested.
 */
using SnakeVsColors.Runtime.Components.SystemComponents;
using UnityEngine;

namespace HyperCasualCore.Runtime.Utilities.PsdkSupport
{
    public class ReviveHud : MonoBehaviour
    {
        [Header("Revive Hud")]
        public ReviveCountdownProgressBar reviveCounter;

        private PSDKWrapper psdk;
        public LevelDriver levelDriver;
        public GameObject tapAfterRVHud;
        public GameObject noInternetHud;

        /// <summary>
        /// Each instance's Awake overwrites this, so with several instances it holds the last one
        /// awakened.
        /// </summary>
        public static ReviveHud Instance;
        public void Awake()
        {
            Instance = this;
        }

        public void Start()
        {
            psdk = PSDKWrapper.Instance;
            // Both sub-panels start hidden and are shown only by OnRVSuccess and CheckConnection.
            tapAfterRVHud.SetActive(false);
            noInternetHud.SetActive(false);
        }

        public void StartCount()
        {
            psdk.LogEventRVImpression("REVIVE");
            reviveCounter.gameObject.SetActive(true);
            reviveCounter.StartCount();
        }

        public void Reset()
        {
            reviveCounter.StopCount();
        }

        /// <summary>
        /// The flags separate the endings. Expiry passes (true, false), skip passes (false, false),
        /// and video failure or no-internet pass (false, true).
        /// </summary>
        public void ReviveCountExpired()
        {
            //RV Revive countdown expired
            levelDriver.ReviveRVNotWatched(true, false);
        }

        public void SkipReviveClicked()
        {
            Debug.Log("SkipReviveClicked ");
            // The countdown is stopped first so it cannot expire and report a second ending.
            reviveCounter.StopCount();
            //RV Revive: Skip Button clicked
            levelDriver.ReviveRVNotWatched(false, false);
        }

        public void WatchRVForContinueButtonClicked()
        {
            Debug.Log("WatchRvClicked ");
            reviveCounter.StopCount();
            reviveCounter.gameObject.SetActive(false);

            // With no connection, CheckConnection(true) shows noInternetHud and nothing more
            // happens here. The flow ends when NoInternetOkButtonClicked reports the failure.
            if (CheckConnection(true))
            {
                psdk.LogEventRV("REVIVE"); //on rv start will tell placement
                // ShowRV returns an asynchronous result; Done runs the callback with true when the
                // video was completed.
                psdk.ShowRV()
                    .Done(result =>
                    {
                        if (result)
                            OnRVSuccess();
                        else
                            OnRVFail();
                    });
            }
        }

        public void OnRVFail()
        {
            levelDriver.ReviveRVNotWatched(false, true);
        }

        public void OnRVSuccess()
        {
            psdk.LogEventRVComplete("REVIVE");
            // A success does not revive at once; the revive waits for the player to tap the
            // prompt.
            tapAfterRVHud.SetActive(true);
        }

        public void TapAfterRVHudClicked()
        {
            tapAfterRVHud.SetActive(false);
            levelDriver.ReviveRVWatchedSuccessfully();
        }

        //Check for connection
        public bool CheckConnection(bool showNotice)
        {
            // This is the only branch that returns true. A missing connection returns false
            // whether or not the notice is shown.
            if (psdk.networkCheck.HasInternetConnection() == true)
            {
                return true;
            }

            if (showNotice)
            {
                noInternetHud.SetActive(true);
            }

            return false;
        }

        public void NoInternetOkButtonClicked()
        {
            noInternetHud.SetActive(false);
            // Dismissing the notice is treated as a failed video.
            OnRVFail();
        }
    }
}
