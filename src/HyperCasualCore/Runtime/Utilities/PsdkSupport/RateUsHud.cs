/*
 * Drives a rate-us panel. Start caches the PSDKWrapper singleton and stores the current time under
 * "RateUsOfferedTime" through TTPlayerPrefs.SetDateTime. Each button handler sends its analytics
 * event, then hides the panel. The rate and no-thanks handlers also forward a request to the
 * wrapper in between. ProcessBackButton lets an outside back-button handler route presses here.
 */
using UnityEngine;
using UnityEngine.UI;

namespace HyperCasualCore.Runtime.Utilities.PsdkSupport
{
    public class RateUsHud : MonoBehaviour
    {
        private PSDKWrapper psdk;

        public void Start()
        {
            psdk = PSDKWrapper.Instance;
            TTPlayerPrefs.SetDateTime("RateUsOfferedTime", System.DateTime.Now);
        }

        /// <summary>
        /// Returns false while the panel is inactive in the hierarchy, so the caller can handle
        /// back itself. Otherwise a back press counts as "later" and is reported as consumed.
        /// </summary>
        public bool ProcessBackButton()
        {
            if (gameObject.activeInHierarchy == false)
                return false;

            LaterButtonClicked();
            return true;
        }

        //------Button Methods------//
        //--------------------------//
        public void RateButtonClicked()
        {
            SnakeVsColors.Logging.SendDeltaEvent.uiInteraction_RateUsPressed();

            // psdk is only assigned in Start, so this handler depends on Start having run first.
            psdk.RequestRateUs();
            gameObject.SetActive(false);
        }

        public void LaterButtonClicked()
        {
            SnakeVsColors.Logging.SendDeltaEvent.uiInteraction_RateUsLater();
            gameObject.SetActive(false);
        }

        public void NoThanksButtonClicked()
        {
            SnakeVsColors.Logging.SendDeltaEvent.uiInteraction_RateUsNever();
            // Unlike the later button, this asks the wrapper not to show the prompt again before
            // hiding.
            psdk.RequestRateUsNeverShow();
            gameObject.SetActive(false);
        }
    }
}
