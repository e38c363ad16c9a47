/*
 * Makes the object travel along an arc, turning about z while advancing along its own x axis, from
 * the moment the snake's head passes a height below it. Both speeds are a base plus a random
 * offset drawn once in Initialize. Update does nothing until WaitForSnake sets Active.
 */
namespace SnakeVsColors.Runtime.Components.CollisionComponents
{
    using System.Collections;
    using SnakeVsColors.Runtime.Component.SnakeComponents;
    using SnakeVsColors.Runtime.Data;
    using UnityEngine;

    public class RotatingMovement : CollisionElement
    {
        public float AngularSpeedBase;
        /// <summary>
        /// Largest random offset on either side of AngularSpeedBase. For example, base 90 and range
        /// 30 give an angular speed between 60 and 120 degrees per second.
        /// </summary>
        public float AngularSpeedRange;
        
        public float ForwardSpeedBase;
        public float ForwardSpeedRange;

        public float Trigger;

        public float AngularSpeed { get; private set; }
        public float ForwardSpeed { get; private set; }

        public float SnakePosition => Snake.Instance.Head.position.y;

        public bool Active { get; private set; }

        public override void Initialize()
        {
            // Cleared first, so a repeated Initialize halts the motion until the snake passes the
            // trigger again.
            this.Active = false;

            this.AngularSpeed = this.AngularSpeedBase + new Interval(-this.AngularSpeedRange, this.AngularSpeedRange).GetRandom();
            this.ForwardSpeed = this.ForwardSpeedBase + new Interval(-this.ForwardSpeedRange, this.ForwardSpeedRange).GetRandom();

            this.StartCoroutine(this.WaitForSnake());
        }

        private IEnumerator WaitForSnake()
        {
            yield return new WaitUntil(() => Snake.Instance != null);

            // For example, an object at y = 30 with Trigger 10 starts moving once the head's y
            // exceeds 20.
            float trigger = this.transform.position.y - this.Trigger;
            yield return new WaitUntil(() => this.SnakePosition > trigger);

            this.Active = true;
        }

        public void Update()
        {
            if (!this.Active)
            {
                return;
            }

            float rotation = this.AngularSpeed * Time.deltaTime;
            this.transform.Rotate(0, 0, rotation);

            Vector3 position = new Vector3(this.ForwardSpeed, 0, 0) * Time.deltaTime;
            this.transform.Translate(position, Space.Self);
        }
    }
}
