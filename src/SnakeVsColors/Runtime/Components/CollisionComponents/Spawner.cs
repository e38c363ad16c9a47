/*
 * Once the snake's head passes a height below it, clones Template at this object's position and
 * rotation at a fixed interval forever. Each clone is driven by a Movement that moves it along its
 * local x axis and turns it about z. The delay is drawn once, while speeds are drawn once or per
 * clone depending on RandomType. Each clone's Solid and ColorChange on its root are initialized
 * before the next wait.
 */
namespace SnakeVsColors.Runtime.Components.CollisionComponents
{
    using System.Collections;
    using SnakeVsColors.Runtime.Component.SnakeComponents;
    using SnakeVsColors.Runtime.Data;
    using SnakeVsColors.Runtime.Enums;
    using UnityEngine;

    public class Spawner : CollisionElement
    {
        public GameObject Template;
        
        /// <summary>
        /// Forward speed handed to Movement.Speed, so it acts along the clone's own x axis.
        /// </summary>
        public RandomRange VelocityX;
        public RandomRange Angular;

        public RandomRange SpawnFrequency;

        public SpawnerRandomType RandomType;

        public float Trigger;

        public float SnakePosition => Snake.Instance.Head.position.y;

        public override void Initialize()
        {
            this.StartCoroutine(this.WaitForSnake());
        }

        private IEnumerator WaitForSnake()
        {
            yield return new WaitUntil(() => Snake.Instance != null);

            Vector3 trigger = this.transform.position + (Vector3.down * this.Trigger);
            yield return new WaitUntil(() => this.SnakePosition > trigger.y);

            this.StartCoroutine(this.SpawnEnemies());
        }

        private IEnumerator SpawnEnemies()
        {
            // One delay for the whole run, so clones are evenly spaced in time.
            float spawn_delay = this.SpawnFrequency.GetValue();

            float speed = this.VelocityX.GetValue();
            float angular = this.Angular.GetValue();

            while (true)
            {
                // Also waits before the first clone, so nothing appears at the moment of
                // triggering.
                yield return new WaitForSeconds(spawn_delay);

                if (this.RandomType == SpawnerRandomType.PerParticle)
                {
                    speed = this.VelocityX.GetValue();
                    angular = this.Angular.GetValue();
                }

                GameObject clone = Instantiate(this.Template);
                clone.transform.position = this.transform.position;
                // Copying rotation sets the clone's initial heading, since Movement moves along
                // local x.
                clone.transform.rotation = this.transform.rotation;
                clone.transform.localScale = this.Template.transform.lossyScale;
                clone.SetActive(true);

                Movement movement = clone.AddComponent<Movement>();
                movement.Speed = speed;
                movement.RotationSpeed = angular;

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
            }
        }
    }
}
