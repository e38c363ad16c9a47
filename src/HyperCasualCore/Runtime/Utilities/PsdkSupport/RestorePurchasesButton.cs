/*
 * Runs one restore-purchases request against PSDKWrapper. RestorePurchases subscribes to the
 * static restore notification before asking the wrapper to restore. The handler unsubscribes on
 * its first callback and deactivates the object only when the restore succeeded.
 */
using UnityEngine;
using UnityEngine.UI;

namespace HyperCasualCore.Runtime.Utilities.PsdkSupport
{
    public class RestorePurchasesButton : MonoBehaviour
    {
        private void OnEnable()
        {
            gameObject.SetActive(false);
        }

        private void RestorePurchases()
        {
            // Subscribing before the request means a notification raised during the call is still
            // received.
            PSDKWrapper.NotifyOnBillingPurchaseRestored += PsdkWrapperOnNotifyOnBillingPurchaseRestored;
            PSDKWrapper.Instance.RequestRestorePurchases(true);
        }

        private void PsdkWrapperOnNotifyOnBillingPurchaseRestored(bool success)
        {
            // Removing the handler first keeps it to one run per request, whether or not the
            // restore succeeded.
            PSDKWrapper.NotifyOnBillingPurchaseRestored -= PsdkWrapperOnNotifyOnBillingPurchaseRestored;

            if (success)
                gameObject.SetActive(false);
        }
    }
}
