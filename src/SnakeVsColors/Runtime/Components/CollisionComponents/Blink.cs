/*
 * Toggles this GameObject on and off on a fixed cycle, optionally starting only after the snake's
 * head passes a set height. It is not a CollisionElement: callers run Initialize themselves and
 * get the component back for chaining.
 */
using UnityEngine;
using System.Collections;
using SnakeVsColors.Runtime.Component.SnakeComponents;
using HyperCasualCore.Flow.Components;
using HyperCasualCore.Runtime.Extensions.ComponentExtensions;

namespace SnakeVsColors.Runtime.Components.CollisionComponents
{
    public class Blink : MonoBehaviour
    {
        private FlowControl _flow;

        public float Trigger = -1f;
        public float TimeVisible = 1f;
        public float TimeInvisible = 1f;

        public float SnakePosition => Snake.Instance.Head.position.y;

        public Blink Initialize()
        {
            // The coroutines run on a separate generated object because BlinkItem deactivates this
            // GameObject, and Unity stops coroutines that run on an inactive GameObject.
            _flow = HyperCasualCore.Runtime.Utilities.EntityUtilities.GenerateEntity.Perform("Blink-Process")
                .AddComponent<FlowControl>()
                .SetFlags(HideFlags.HideInHierarchy);

            // A negative Trigger, such as the default -1, starts blinking right away; zero or more
            // waits for the snake first.
            _flow.StartCoroutine(Trigger < 0 ? BlinkItem() : WaitForSnake());

            return this;
        }

        private IEnumerator WaitForSnake()
        {
            yield return new WaitUntil(() => Snake.Instance != null);

            var trigger = transform.position.y - Trigger;

            yield return new WaitUntil(() => SnakePosition > trigger);

            _flow.StartCoroutine(BlinkItem());
        }

        private IEnumerator BlinkItem()
        {
            while (true)
            {
                gameObject.SetActive(true);
                yield return new WaitForSeconds(TimeVisible);
                gameObject.SetActive(false);
                yield return new WaitForSeconds(TimeInvisible);
            }
        }
        
        private void OnDestroy()
        {
            // Destroying the host object ends the endless blink loop together with its coroutines.
            Destroy(_flow.gameObject);
        }
    }
}
