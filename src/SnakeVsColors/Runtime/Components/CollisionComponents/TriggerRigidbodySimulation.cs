/*
 * Keeps the physics bodies under this object idle until the snake's head passes a height below it.
 * It then turns on simulation, once, for each Rigidbody2D on this object and its active children.
 */
namespace SnakeVsColors.Runtime.Components.CollisionComponents
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using SnakeVsColors.Runtime.Component.SnakeComponents;
    using UnityEngine;

    public class TriggerRigidbodySimulation : CollisionElement
    {
        public float Trigger;

        public float SnakePosition => Snake.Instance.Head.position.y;

        public override void Initialize()
        {
            this.StartCoroutine(this.WaitForSnake());
        }

        private IEnumerator WaitForSnake()
        {
            yield return new WaitUntil(() => Snake.Instance != null);

            Vector3 trigger = this.transform.position + (Vector3.down * this.Trigger);
            yield return new WaitUntil(() => this.SnakePosition > trigger.y);

            // GetComponentsInChildren without arguments skips inactive objects, so bodies on
            // inactive children stay unsimulated.
            List<Rigidbody2D> bodies = this.GetComponentsInChildren<Rigidbody2D>().ToList();
            for (var i = 0; i < bodies.Count; i++)
            {
                bodies[i].simulated = true;
            }
        }
    }
}
