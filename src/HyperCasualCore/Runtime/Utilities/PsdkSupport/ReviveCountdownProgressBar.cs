using System.Collections;
using UnityEngine;

namespace HyperCasualCore.Runtime.Utilities.PsdkSupport
{
    // The revive countdown. It sits under the ReviveHud, which it tells when the time has run out.
    public class ReviveCountdownProgressBar : MonoBehaviour
    {
        public float duration = 5f;

        public void StartCount()
        {
            StopCount();
            StartCoroutine(Count());
        }

        public void StopCount()
        {
            StopAllCoroutines();
        }

        private IEnumerator Count()
        {
            yield return new WaitForSeconds(duration);

            GetComponentInParent<ReviveHud>().ReviveCountExpired();
        }
    }
}
