/*
 * Moves an obstacle at a constant velocity, drawn once per Initialize from VelocityX and
 * VelocityY. Movement starts only after the snake's head passes Trigger units below the object;
 * until then Active is false and Update does nothing.
 */
using System.Collections;
using UnityEngine;
using SnakeVsColors.Runtime.Component.SnakeComponents;
using SnakeVsColors.Runtime.Data;

namespace SnakeVsColors.Runtime.Components.CollisionComponents
{
    public class Engine : CollisionElement
    {
        public RandomRange VelocityX;
        public RandomRange VelocityY;
        public float Trigger;

        public float SnakePosition => Snake.Instance.Head.position.y;

        public Vector3 MovementSpeed { get; private set; }
        public bool Active { get; private set; }

        public override void Initialize()
        {
            Active = false;
            MovementSpeed = new Vector3(VelocityX.GetValue(), VelocityY.GetValue(), 0);

            StartCoroutine(WaitForSnake());
        }

        private IEnumerator WaitForSnake()
        {
            yield return new WaitUntil(() => Snake.Instance != null);

            var trigger = transform.position.y - Trigger;

            yield return new WaitUntil(() => SnakePosition > trigger);

            Active = true;
        }

        private void Update()
        {
            if (!Active)
            {
                return;
            }

            // Translate works in local space by default. A velocity of (2, 0) covers 2 units per
            // second whatever the frame rate.
            transform.Translate(MovementSpeed * Time.deltaTime);
        }
    }
}
