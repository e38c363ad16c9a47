/*
 * Spins the object about the world z axis at Speed times Direction degrees per second, either
 * straight away or once the snake's head passes a height below it. Initialize adds a random amount
 * to Speed and chooses between starting at once and WaitForSnake. Update rotates only after
 * Initialized is set.
 */
namespace SnakeVsColors.Runtime.Components.CollisionComponents
{
    using System.Collections;
    using SnakeVsColors.Runtime.Component.SnakeComponents;
    using SnakeVsColors.Runtime.Data;
    using UnityEngine;

    public class Rotator : CollisionElement
    {
        public float Speed;
        /// <summary>
        /// Multiplies Speed, so its sign sets the spin direction and 0 stops the spin.
        /// </summary>
        public int Direction;
        public Interval RandomValue;

        [HideInInspector]
        public Transform Parent;
        
        [HideInInspector]
        public Transform Child;

        /// <summary>
        /// A negative value means spin from Initialize on. Zero or more is the distance below this
        /// object that the head must pass.
        /// </summary>
        public float Trigger = -1f;

        public bool Initialized { get; private set; }

        public float SnakePosition => Snake.Instance.Head.position.y;

        public override void Initialize()
        {
            // Adds to the field itself, so each call to Initialize shifts Speed by another draw.
            this.Speed += this.RandomValue.GetRandom();

            if (this.Trigger < 0f)
            {
                this.Initialized = true;
            }
            else
            {
                this.StartCoroutine(this.WaitForSnake());
            }
        }

        private IEnumerator WaitForSnake()
        {
            yield return new WaitUntil(() => Snake.Instance != null);

            float trigger = this.transform.position.y - this.Trigger;
            yield return new WaitUntil(() => this.SnakePosition > trigger);

            this.Initialized = true;
        }

        public void Update()
        {
            if (!this.Initialized)
            {
                return;
            }

            Vector3 rotation_amount = new Vector3(0, 0, this.Speed * this.Direction) * Time.deltaTime;
            this.transform.Rotate(rotation_amount, Space.World);
        }
    }
}
