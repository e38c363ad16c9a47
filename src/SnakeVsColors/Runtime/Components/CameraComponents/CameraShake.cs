/*
 * Jitters this object's local position for a set time and then restores it, running as a coroutine
 * started by TriggerShake. The Shaking flag stops a second shake from starting while one is
 * running; in that case TriggerShake returns null.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SnakeVsColors.Runtime.Data;

namespace SnakeVsColors.Runtime.Components.CameraComponents
{
    public class CameraShake : MonoBehaviour
    {
        public bool Shaking;
        public Interval RangeX;
        public Interval RangeY;
        public float Duration;
        public float ShakeDelay;

        public void Awake()
        {
            Shaking = false;
        }

        public Coroutine TriggerShake()
        {
            return Shaking ? null : StartCoroutine(ShakeCamera());
        }

        private IEnumerator ShakeCamera()
        {
            Shaking = true;
            yield return null;//Wait for Camera to position itself based on the death screen offset.

            var original_position = transform.localPosition;
            var time = Duration;

            while (time > 0f)
            {
                var x = original_position.x + RangeX.GetRandom();
                var y = original_position.y + RangeY.GetRandom();
                
                transform.localPosition = new Vector3(x, y, original_position.z);
                yield return new WaitForSecondsRealtime(ShakeDelay);
                // Waiting and counting down both use real time, so the shake still runs at
                // timeScale 0. Subtracting at least the frame time keeps the loop finite when
                // ShakeDelay is 0. With Duration 0.5 and ShakeDelay 0.1, about five offsets are
                // shown.
                time -= Mathf.Max(ShakeDelay, Time.unscaledDeltaTime);
            }

            transform.localPosition = original_position;
            Shaking = false;
        }
    }
}
