/*
 * Moves this object back and forth forever between a randomly shifted origin point and the Target
 * transform, starting once the snake's head climbs above the Trigger's height. Initialize builds
 * the origin and offsets both ends. WaitForSnake holds the start and hooks the snake's death.
 * PerformMovement then drives MoveToTarget in alternate directions. When the snake dies, all of
 * this behaviour's coroutines stop, freezing the object where it is.
 */
namespace SnakeVsColors.Runtime.Components.CollisionComponents
{
    using System;
    using System.Collections;
    using HyperCasualCore.Runtime.Data;
    using HyperCasualCore.Runtime.Extensions;
    using HyperCasualCore.Runtime.Extensions.TransformExtensions;
    using HyperCasualCore.Runtime.Utilities;
    using EntityUtilities = HyperCasualCore.Runtime.Utilities.EntityUtilities;
    using SnakeVsColors.Runtime.Component.SnakeComponents;
    using SnakeVsColors.Runtime.Data;
    using UnityEngine;

    public class LinearMoveLoop : CollisionElement
    {
        /// <summary>
        /// Far end of the path. Initialize shifts it, and MoveToTarget detaches it from its parent,
        /// so it stays put in world space while this object moves.
        /// </summary>
        public Transform Target;
        public Transform Trigger;
        public float Speed;
        /// <summary>
        /// Half-widths of the random offset per axis: a draw lies in [-x, x] and [-y, y].
        /// </summary>
        public Vector2 RandomRange;

        public Transform Origin { get; private set; }

        public float SnakePosition => Snake.Instance.Head.position.y;

        public override void Initialize()
        {
            // Origin and Target get opposite offsets. For example, x = 0.4 and y = -0.2 put Origin
            // at position + (0.4, -0.2) and move Target by (-0.4, 0.2).
            float x = new Interval(-this.RandomRange.x, this.RandomRange.x).GetRandom();
            float y = new Interval(-this.RandomRange.y, this.RandomRange.y).GetRandom();
            this.Origin = EntityUtilities.GenerateTransform.Perform($"{this.name}-Origin");

            this.Origin.transform.position = this.transform.position + new Vector3(x, y);
            this.Target.transform.position += new Vector3(-x, -y);

            this.StartCoroutine(this.WaitForSnake());
        }

        private IEnumerator WaitForSnake()
        {
            yield return new WaitUntil(() => Snake.Instance != null);

            Snake.Instance.Died.CallOnce(this.HandleSnakeDeath);

            // Only the head's y is compared, so horizontal distance to the Trigger has no effect.
            yield return new WaitUntil(() => this.SnakePosition > this.Trigger.position.y);

            this.StartCoroutine(this.PerformMovement());
        }

        private IEnumerator PerformMovement()
        {
            while (true)
            {
                yield return this.StartCoroutine(this.MoveToTarget(this.Target));

                yield return new WaitForSeconds(0.2f);

                yield return this.StartCoroutine(this.MoveToTarget(this.Origin));
            }
        }

        private IEnumerator MoveToTarget(Transform target)
        {
            target.SetGlobalPositionZ(this.transform.position.z);
            target.parent = null;

            Vector3 reverse_vector = this.transform.position - target.position;
            Vector3 vector = target.position - this.transform.position;

            Vector3 direction = vector.normalized;
            Vector3 velocity = direction * this.Speed;

            // At the start, vector and reverse_vector are opposite, so their dot product is
            // negative and the sign is -1. Once a step overshoots the target, the remaining vector
            // flips, the sign turns positive and the loop ends. Unity's Mathf.Sign returns 1 for
            // zero, so landing exactly on the target also ends it.
            int original_sign = (int)Mathf.Sign(Vector3.Dot(vector, reverse_vector));
            int sign = original_sign;

            while (original_sign == sign)
            {
                yield return null;

                this.transform.Translate(velocity * Time.deltaTime);

                vector = target.position - this.transform.position;
                sign = (int)Mathf.Sign(Vector3.Dot(vector, reverse_vector));
            }

            // Snapping removes the last frame's overshoot, so the next leg starts exactly at this
            // point.
            this.transform.position = target.position;
        }

        private void HandleSnakeDeath(object sender, EventArgs args)
        {
            this.StopAllCoroutines();
        }

        private void OnDestroy()
        {
            // The snake may already be gone when this object is destroyed, hence the null check.
            if (Snake.Instance != null) Snake.Instance.Died.Remove(this.HandleSnakeDeath);
        }
    }
}
