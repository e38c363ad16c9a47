/*
 * Launches an obstacle with one impulse and a spin once the snake's head climbs to a set height
 * below it, using the Rigidbody2D on the same GameObject. Force and spin come from RandomRange
 * values built in Initialize. If the snake dies before the launch, the pending coroutine is
 * stopped and nothing fires.
 */
using System;
using System.Collections;
using HyperCasualCore.Runtime.Data;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using SnakeVsColors.Runtime.Component.SnakeComponents;
using SnakeVsColors.Runtime.Data;
using SnakeVsColors.Runtime.Components.SystemComponents;

namespace SnakeVsColors.Runtime.Components.CollisionComponents
{
    public class DirectionalPush : CollisionElement
    {
        public float Angle;
        public float Force;
        public float ForceRange;
        public float Trigger;
        public float AngularVelocity;
        public float AngularVelocityRange;
        
        private RandomRange _force;
        private RandomRange _angular;

        public Snake Snake => LevelDriver.Instance.Snake;
        public float SnakePosition => Snake.Head.position.y;

        public Vector3 CalculateDirection()
        {
            // Rotates world up by Angle degrees about z, so 0 pushes straight up and 90 pushes
            // toward negative x.
            return Quaternion.Euler(0, 0, Angle) * Vector3.up;
        }

        public override void Initialize()
        {
            _force = new RandomRange(Force, ForceRange);
            _angular = new RandomRange(AngularVelocity, AngularVelocityRange);
            
            StartCoroutine(WaitForPlayer());
        }

        private IEnumerator WaitForPlayer()
        {
            yield return new WaitUntil(() => Snake.Instance != null);

            // Registers HandleSnakeDeath on Died through CallOnce; OnDestroy removes it again.
            Snake.Died.CallOnce(HandleSnakeDeath);

            var trigger_position = transform.position.y - Trigger;

            // Waits while the head is below the threshold. An object at y 12 with Trigger 4 starts
            // the push once the head reaches 8.
            yield return new WaitWhile(() => SnakePosition < trigger_position);

            var body = GetComponent<Rigidbody2D>();
            
            body.bodyType = RigidbodyType2D.Dynamic;

            // The impulse is applied one frame after the body is switched to Dynamic.
            yield return null;

            var direction = CalculateDirection();
            
            body.AddForce(direction * _force.GetValue(), ForceMode2D.Impulse);
            body.angularVelocity = _angular.GetValue();
        }
        
        private void HandleSnakeDeath(object sender, EventArgs args)
        {
            StopAllCoroutines();
        }
        
        private void OnDestroy()
        {
            Snake.Died.Remove(HandleSnakeDeath);
        }
    }
}
