/*
 * Moves a pulling object upward at the snake's vertical speed and drags the snake after it.
 * LateUpdate moves this transform, FixedUpdate hands its height minus Offset.y to
 * Snake.UpdatePosition, and the snake is killed once the vertical gap exceeds KillDistance.
 * Initialize or ReInitialize must run before the first update, because both update methods use
 * Snake without a null check.
 */
using System;
using HyperCasualCore.Runtime.Extensions.TransformExtensions;
using SnakeVsColors.Runtime.Components.InterfaceComponents;
using SnakeVsColors.Runtime.Data;
using SnakeVsColors.Runtime.Enums;
using SnakeVsColors.Runtime.Extensions;
using UnityEngine;
// ReSharper disable CompareOfFloatsByEqualityOperator

namespace SnakeVsColors.Runtime.Component.SnakeComponents
{
    public class PullSnake : MonoBehaviour
    {
        // Properties
        // --------------------------

        public Snake Snake { get; private set; }

        /// <summary>
        /// Keeps the Offset taken by Initialize and only snaps this object's Y to the snake's Y
        /// plus Offset.y, so after a revive the pull target starts exactly at the snake.
        /// </summary>
        public PullSnake ReInitialize(Snake target)
        {
            Snake = target;
            Snake.Died.CallOnce(HandleSnakeDeath);
            
            transform.SetGlobalPositionY(Snake.transform.position.y + Offset.y);
            
            return this;
        }

        public PullSnake Initialize(Snake target)
        {
            Snake = target;
            Snake.Died.CallOnce(HandleSnakeDeath);

            // The starting position becomes the offset, e.g. starting at y 2, a later height of 10
            // gives the snake a target Y of 8.
            Offset = transform.position;

            return this;            
        }


        public float AfterDeathDuration = 1.5f;

        public float KillDistance = 5f;
        
        public Vector3 Offset;
        public float Speed;
        

        private void HandleSnakeDeath(object sender, EventArgs args)
        {
            // The tween restarts from 1.5 times the last vertical speed and eases down to 0 over
            // AfterDeathDuration, e.g. a speed of 4 jumps to 6 and then reaches 0 after 1.5 s.
            Speed = Snake.VerticalSpeed;
            
            // Interpolate the Speed 
            LeanTween.value(gameObject, value =>
            {
                Speed = value;
            }, Speed * 1.5f, 0f, AfterDeathDuration);
        }


        // Private
        // ---------------------
        
        private void FixedUpdate()
        {
            Snake.UpdatePosition(transform.position.y - Offset.y);
        }

        private void LateUpdate()
        {
            // This has to be late update because the pack might be slower or faster based on vertical speed
            var target_speed = CalculateCurrentSpeed();
            var speed_offset = new Vector3(0, target_speed, 0) * Time.deltaTime;
            
            transform.Translate(speed_offset);

            // check distance, if greater than defined, kill snake
            if (Snake.Lifecycle == SnakeLifecycle.Dead) return;

            // A gap in either direction counts: with KillDistance 5, the pull at y 12 and the
            // snake at 6 give a distance of 6, so the snake is killed.
            var distance = Mathf.Abs(transform.position.y - Snake.transform.position.y);
            if (distance <= KillDistance) return;
            
            Snake.Kill(null);
        }

        private float CalculateCurrentSpeed()
        {
            return Snake.Lifecycle == SnakeLifecycle.Dead ? Speed : Snake.VerticalSpeed;
        }
    }
}
