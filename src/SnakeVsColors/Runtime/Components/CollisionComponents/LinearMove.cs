/*
 * Slides an object in a straight line at Speed toward the Target transform's position once the
 * snake's head passes the Trigger transform's height, then snaps it onto Target. Snake death stops
 * the waiting or moving coroutine wherever it is.
 */
using System;
using HyperCasualCore.Runtime.Extensions;
using HyperCasualCore.Runtime.Extensions.TransformExtensions;
using UnityEngine;
using System.Collections;
using SnakeVsColors.Runtime.Component.SnakeComponents;
using SnakeVsColors.Runtime.Data;

namespace SnakeVsColors.Runtime.Components.CollisionComponents
{
    public class LinearMove : CollisionElement
    {
        public Transform Target;
        public Transform Trigger;
        public float Speed;

        public float SnakePosition => Snake.Instance.Head.position.y;

        public override void Initialize()
        {
            StartCoroutine(WaitForSnake());
        }

        private IEnumerator WaitForSnake()
        {
            yield return new WaitUntil(() => Snake.Instance != null);

            Snake.Instance.Died.CallOnce(HandleSnakeDeath);
            
            // Trigger's y is read again each frame, so a moving Trigger shifts the start point.
            yield return new WaitUntil(() => SnakePosition > Trigger.position.y);

            StartCoroutine(Move());
        }
        
        private IEnumerator Move()
        {
            Target.SetGlobalPositionZ(transform.position.z);
            // Target is detached from its parent so that it keeps its world position while this
            // object moves.
            Target.parent = null;

            var reverse_vector = transform.position - Target.position;
            var vector = Target.position - transform.position;
            var direction = vector.normalized;
            var velocity = direction * Speed;
            // The dot product of the current offset with the starting reverse offset stays
            // negative until the object passes Target. Moving from (0,0) toward (0,10) it starts
            // at -100, sign -1. Once the object overshoots to y 10.2, the offset (0,-0.2) gives
            // +2, the loop ends and the position is snapped to Target.
            var original_sign = (int)Mathf.Sign(Vector3.Dot(vector, reverse_vector));
            var sign = original_sign;

            while (original_sign == sign)
            {
                yield return null;

                transform.Translate(velocity * Time.deltaTime);

                vector = Target.position - transform.position;
                sign = (int) Mathf.Sign(Vector3.Dot(vector, reverse_vector));
            }

            transform.position = Target.position;
        }
        
        private void HandleSnakeDeath(object sender, EventArgs args)
        {
            StopAllCoroutines();
        }
        
        private void OnDestroy()
        {
            if (Snake.Instance != null) Snake.Instance.Died.Remove(HandleSnakeDeath);
        }
    }
}
