/*
 * After the snake's head passes a height below it, clones Template at this position over and over.
 * Each clone gets a Movement with random forward and turning speeds. Unlike Spawner, the first
 * clone appears immediately and a fresh wait is drawn after each one. The snake's death stops the
 * spawning but leaves clones already made in motion.
 */
namespace SnakeVsColors.Runtime.Components.CollisionComponents
{
    using System;
    using System.Collections;
    using SnakeVsColors.Runtime.Component.SnakeComponents;
    using SnakeVsColors.Runtime.Data;
    using SnakeVsColors.Runtime.Utilities;
    using MathUtilities = SnakeVsColors.Runtime.Utilities.MathUtilities;
    using UnityEngine;

    public class RotatingSpawner : CollisionElement
    {
        /// <summary>
        /// Ranges for each clone's forward and turning speeds; each drawn value is multiplied by a
        /// value from MathUtilities.GenerateRandomDirection.
        /// </summary>
        public Interval ForwardSpeed;
        public Interval RotationSpeed;
        /// <summary>
        /// Seconds between clones, drawn anew after every spawn.
        /// </summary>
        public Interval SpawnFrequency;

        public float Trigger;

        public GameObject Template;

        public float SnakePosition => Snake.Instance.Head.position.y;

        public override void Initialize()
        {
            this.StartCoroutine(this.WaitForSnake());
        }

        private IEnumerator WaitForSnake()
        {
            yield return new WaitUntil(() => Snake.Instance != null);

            // Registered before the trigger wait, so a death before the snake reaches the spawner
            // cancels it entirely.
            Snake.Instance.Died.CallOnce(this.HandleSnakeDeath);

            Vector3 trigger = this.transform.position + (Vector3.down * this.Trigger);
            yield return new WaitUntil(() => this.SnakePosition > trigger.y);

            this.StartCoroutine(this.SpawnEnemies());
        }

        private IEnumerator SpawnEnemies()
        {
            while (true)
            {
                GameObject clone = Instantiate(this.Template);
                clone.transform.position = this.transform.position;
                clone.transform.localScale = this.Template.transform.lossyScale;
                clone.SetActive(true);

                Movement movement = clone.AddComponent<Movement>();
                movement.Speed = this.ForwardSpeed.GetRandom() * MathUtilities.GenerateRandomDirection.Perform();
                movement.RotationSpeed = this.RotationSpeed.GetRandom() * MathUtilities.GenerateRandomDirection.Perform();

                // Only the clone's root is searched here, unlike RigidbodySpawner and PathSpawner,
                // which also look in children.
                Solid solid = clone.GetComponent<Solid>();
                if (solid != null)
                {
                    solid.Initialize();
                }

                ColorChange change = clone.GetComponent<ColorChange>();
                if (change != null)
                {
                    change.Initialize();
                }

                yield return new WaitForSeconds(this.SpawnFrequency.GetRandom());
            }
        }

        private void HandleSnakeDeath(object sender, EventArgs args)
        {
            this.StopAllCoroutines();
        }
    }
}
