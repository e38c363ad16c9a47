/*
 * Once the snake's head passes a set height, repeatedly clones Template at this object's position
 * and sends each clone along the same path of nodes. Spawn draws one delay and one speed and
 * builds one world-space path for the whole run. It then loops forever: wait, clone, initialize
 * the clone's Solid and ColorChange, and attach a PathMovement that destroys the clone at the
 * path's end.
 */
namespace SnakeVsColors.Runtime.Components.CollisionComponents
{
    using System.Collections;
    using System.Collections.Generic;
    using SnakeVsColors.Runtime.Component.SnakeComponents;
    using SnakeVsColors.Runtime.Data;
    using UnityEngine;

    public class PathSpawner : CollisionElement
    {
        public GameObject Template;

        public RandomRange Speed;
        public RandomRange SpawnDelay;
        public float Trigger;

        /// <summary>
        /// Node positions relative to this object; GetGlobalNode adds them to its world position.
        /// </summary>
        public List<Vector3> Nodes;

        public float SnakePosition => Snake.Instance.Head.position.y;

        public override void Initialize()
        {
            this.StartCoroutine(this.WaitForSnake());
        }

        public Vector3 GetGlobalNode(int i)
        {
            // This is plain addition, so this object's rotation and scale do not affect the node.
            // For example, position (0, 10, 0) plus node (3, 2, 0) gives (3, 12, 0).
            return this.transform.position + this.Nodes[i];
        }

        private IEnumerator WaitForSnake()
        {
            yield return new WaitUntil(() => Snake.Instance != null);

            Vector3 trigger = this.transform.position + (Vector3.down * this.Trigger);
            yield return new WaitUntil(() => this.SnakePosition > trigger.y);

            this.StartCoroutine(this.Spawn());
        }

        private IEnumerator Spawn()
        {
            float spawn_delay = this.SpawnDelay.GetValue();
            float speed = this.Speed.GetValue();
            // Built once and handed to every clone as the same list. All clones follow identical
            // points, and later moves of the spawner do not shift the path.
            List<Vector3> path = this.GeneratePath();

            while (true)
            {
                yield return new WaitForSeconds(spawn_delay);

                GameObject clone = Instantiate(this.Template.gameObject);
                clone.transform.position = this.transform.position;
                // The clone is made without a parent, so copying lossyScale keeps the template's
                // world size.
                clone.transform.localScale = this.Template.transform.lossyScale;
                // Activation comes before the component setup below, so a Template kept inactive
                // in the scene still yields live clones.
                clone.SetActive(true);

                // Children are searched too, so the Solid may sit below the clone's root.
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
                
                PathMovement movement = clone.AddComponent<PathMovement>();
                movement.Initialize(speed, path);
            }
        }

        private List<Vector3> GeneratePath()
        {
            var path = new List<Vector3>(this.Nodes.Count);
            for (int i = 0; i < this.Nodes.Count; i++)
            {
                path.Add(this.GetGlobalNode(i));
            }

            return path;
        }
    }
}
