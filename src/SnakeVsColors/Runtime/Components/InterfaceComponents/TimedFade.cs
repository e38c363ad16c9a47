/*
 * After waiting StayTime seconds from Start, fades this object's RectTransform to zero alpha over
 * FadeTime seconds using LeanTween.
 */
using System.Collections;
using UnityEngine;

namespace SnakeVsColors.Runtime.Components.InterfaceComponents
{
    public class TimedFade : MonoBehaviour
    {
        // Public Fields
        public float StayTime;
        public float FadeTime;

        // Methods
        public void Start() { StartCoroutine(PerformFade()); }
        private IEnumerator PerformFade()
        {
            // WaitForSeconds runs on scaled time, so a timeScale of 0 holds the wait.
            yield return new WaitForSeconds(StayTime);
            LeanTween.alpha(GetComponent<RectTransform>(), 0, FadeTime);
        }
    }
}
