/*
 * Once the snake's head nears, clones a Rigidbody2D template at this position and launches each
 * clone with drawn linear and angular velocities. Spawning continues until the head climbs
 * StopDistance above the spawner. RandomType chooses whether velocities are drawn once for the run
 * or anew for each clone. Each clone gets its Solid and ColorChange initialized, plus a
 * TimedAutoDeactivate that destroys it once it falls far behind the head.
 */
namespace SnakeVsColors.Runtime.Components.CollisionComponents
{
    using System.Collections;
    using SnakeVsColors.Runtime.Component.SnakeComponents;
    using SnakeVsColors.Runtime.Data;
    using SnakeVsColors.Runtime.Enums;
    using UnityEngine;

    public class RigidbodySpawner : CollisionElement
    {
        /// <summary>
        /// Shared with TimedAutoDeactivate, which uses it as the distance below the head at which
        /// clones are removed.
        /// </summary>
        public const float StopDistance = 5f;

        public RandomRange LinearVelocityX;
        public RandomRange LinearVelocityY;
        public RandomRange AngularVelocity;

        public RandomRange SpawnDelay;
        public SpawnerRandomType RandomType;
        /// <summary>
        /// Distance below the spawner's y that the head must pass before spawning begins.
        /// </summary>
        public float TriggerDistance;

        public Rigidbody2D Template;

        public float SnakePosition => Snake.Instance.Head.position.y;

        public override void Initialize()
        {
            this.StartCoroutine(this.WaitForSnake());
        }

        private IEnumerator WaitForSnake()
        {
            yield return new WaitUntil(() => Snake.Instance != null);

            float trigger = this.transform.position.y - this.TriggerDistance;
            yield return new WaitUntil(() => this.SnakePosition > trigger);

            this.StartCoroutine(this.Spawn());
        }

        private IEnumerator Spawn()
        {
            // The delay is drawn once, so clones appear at a fixed interval for the whole run.
            float delay = this.SpawnDelay.GetValue();
            var linear_velocity = new Vector2(this.LinearVelocityX.GetValue(), this.LinearVelocityY.GetValue());
            float angular_velocity = this.AngularVelocity.GetValue();

            float stop_target = this.transform.position.y + RigidbodySpawner.StopDistance;
            // For example, a spawner at y = 10 keeps spawning while the head's y is at most 15.
            // The test runs before each wait, so one more clone can appear after the head crosses
            // 15 during that wait.
            while (this.SnakePosition <= stop_target)
            {
                yield return new WaitForSeconds(delay);

                // In the other mode, the values drawn above are reused for every clone.
                if (this.RandomType == SpawnerRandomType.PerParticle)
                {
                    linear_velocity = new Vector2(this.LinearVelocityX.GetValue(), this.LinearVelocityY.GetValue());
                    angular_velocity = this.AngularVelocity.GetValue();
                }

                GameObject clone = Instantiate(this.Template.gameObject);
                clone.transform.position = this.transform.position;
                clone.transform.localScale = this.Template.transform.lossyScale;
                clone.SetActive(true);

                // Template is a Rigidbody2D, so the clone carries one on its root and this lookup
                // finds it.
                Rigidbody2D body = clone.GetComponent<Rigidbody2D>();
                body.velocity = linear_velocity;
                body.angularVelocity = angular_velocity;

                Solid solid = clone.GetComponentInChildren<Solid>();
                if (solid != null)
                {
                    solid.Initialize();
                }

                ColorChange change = clone.GetComponentInChildren<ColorChange>();
                if (change != null)
                {
                    change.Initialize();
                }

                clone.AddComponent<TimedAutoDeactivate>();
            }
        }
    }
}
