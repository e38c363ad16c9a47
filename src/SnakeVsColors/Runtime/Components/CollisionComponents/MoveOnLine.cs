/*
 * Moves this object along a straight line between two points fixed relative to its start position.
 * It either goes once to the end or travels back and forth forever with a pause at each end.
 * Initialize draws the speed and creates hidden world-space marker transforms. WaitForSnake holds
 * everything until the snake's head passes a height below the object, then runs either one MoveTo
 * or the LoopMovement coroutine. Unlike LinearMoveLoop, nothing here stops the motion when the
 * snake dies.
 */
namespace SnakeVsColors.Runtime.Components.CollisionComponents
{
    using System;
    using System.Collections;
    using SnakeVsColors.Runtime.Component.SnakeComponents;
    using SnakeVsColors.Runtime.Data;
    using HyperCasualCore.Runtime.Extensions;
    using HyperCasualCore.Runtime.Extensions.ComponentExtensions;
    using HyperCasualCore.Runtime.Extensions.TransformExtensions;
    using HyperCasualCore.Runtime.Utilities;
    using EntityUtilities = HyperCasualCore.Runtime.Utilities.EntityUtilities;
    using UnityEngine;

    public class MoveOnLine : CollisionElement
    {
        public enum MoveType
        {
            Single,
            Loop
        }

        /// <summary>
        /// Single stops at End; Loop keeps alternating between End and Start.
        /// </summary>
        public MoveType Type;
        /// <summary>
        /// Offsets from this object's position at Initialize, in world axes; rotation and scale are
        /// not applied.
        /// </summary>
        public Vector3 Start;
        public Vector3 End;
        public RandomRange Speed;
        /// <summary>
        /// Seconds to pause after each leg in Loop mode; Single mode ignores it.
        /// </summary>
        public float DelayAtTarget = 0.01f;
        /// <summary>
        /// Distance below this object's y that the snake's head must pass before movement starts.
        /// </summary>
        public float Trigger;

        public Transform StartTarget { get; private set; }
        public Transform EndTarget { get; private set; }

        public float SnakePosition => Snake.Instance.Head.position.y;

        public float MovementSpeed { get; private set; }

        public override void Initialize()
        {
            // Drawn once, so every leg of the loop runs at the same speed.
            this.MovementSpeed = this.Speed.GetValue();

            // Markers are placed in world space before any movement, so they keep marking the
            // original line while this object travels.
            this.StartTarget = EntityUtilities.GenerateTransform.Perform($"{this.name}-Start")
                .SetGlobalPosition(this.transform.position + this.Start)
                .SetFlags(HideFlags.HideInHierarchy);

            this.EndTarget = EntityUtilities.GenerateTransform.Perform($"{this.name}-End")
                .SetGlobalPosition(this.transform.position + this.End)
                .SetFlags(HideFlags.HideInHierarchy);

            this.StartCoroutine(this.WaitForSnake());
        }

        private IEnumerator WaitForSnake()
        {
            yield return new WaitUntil(() => Snake.Instance != null);

            // For example, an object at y = 20 with Trigger 8 starts moving once the head's y
            // exceeds 12.
            float trigger = this.transform.position.y - this.Trigger;
            yield return new WaitUntil(() => this.SnakePosition > trigger);

            switch (this.Type)
            {
                case MoveType.Single:
                {
                    this.StartCoroutine(this.MoveTo(this.EndTarget));
                    break;
                }
                case MoveType.Loop:
                {
                    this.StartCoroutine(this.LoopMovement());
                    break;
                }
                // Reached only for a MoveType value outside the enum's named members.
                default: throw new NotImplementedException("unknown line movement requested");
            }
        }

        private IEnumerator LoopMovement()
        {
            while (true)
            {
                yield return this.StartCoroutine(this.MoveTo(this.EndTarget));

                yield return new WaitForSeconds(this.DelayAtTarget);

                yield return this.StartCoroutine(this.MoveTo(this.StartTarget));

                yield return new WaitForSeconds(this.DelayAtTarget);
            }
        }

        private IEnumerator MoveTo(Transform target)
        {
            target.SetGlobalPositionZ(this.transform.position.z);
            target.parent = null;

            Vector3 reverse_vector = this.transform.position - target.position;
            Vector3 vector = target.position - this.transform.position;

            Vector3 direction = vector.normalized;
            Vector3 velocity = direction * this.MovementSpeed;

            // Same overshoot test as LinearMoveLoop.MoveToTarget: the sign starts at -1 and
            // becomes 1 once the object reaches or passes the target.
            int original_sign = (int)Mathf.Sign(Vector3.Dot(vector, reverse_vector));
            int sign = original_sign;

            while (original_sign == sign)
            {
                yield return null;

                this.transform.Translate(velocity * Time.deltaTime);

                vector = target.position - this.transform.position;
                sign = (int)Mathf.Sign(Vector3.Dot(vector, reverse_vector));
            }

            // Cancels the last frame's overshoot so the next leg starts exactly on the marker.
            this.transform.position = target.position;
        }
    }
}
