/*
 * Gives the same frozen-until-near behavior as AddRigidbodyToChildColliders, but targets every
 * GameObject with a Solid component on this object or its active children. Each one gets a Dynamic
 * Rigidbody2D with random mass, gravity, start velocity and spin, and no drag is set. The
 * coroutine waits for the snake, then turns simulation on for all generated bodies together.
 */
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SnakeVsColors.Runtime.Component.SnakeComponents;
using SnakeVsColors.Runtime.Data;

namespace SnakeVsColors.Runtime.Components.CollisionComponents
{
    public class AddRigidbodyToSolidChildren : CollisionElement
    {
        public RandomRange Mass;
        public RandomRange Gravity;
        public RandomRange VelocityX;
        public RandomRange VelocityY;
        public RandomRange Angular;
        public float Trigger;

        private List<Rigidbody2D> _generated_bodies;

        public float SnakePosition => Snake.Instance.Head.position.y;

        public override void Initialize()
        {
            GenerateRigidbodies();
            StartCoroutine(WaitForSnake());
        }

        private IEnumerator WaitForSnake()
        {
            yield return new WaitUntil(() => Snake.Instance != null);

            // An object at y 30 with Trigger 8 lets its pieces fall once the snake's head passes y
            // 22; the threshold is computed once.
            var trigger = transform.position.y - Trigger;

            yield return new WaitUntil(() => SnakePosition > trigger);

            for (int i = 0; i < _generated_bodies.Count; i++)
            {
                _generated_bodies[i].simulated = true;
            }
        }

        private void GenerateRigidbodies()
        {
            _generated_bodies = new List<Rigidbody2D>();

            var colliders = GetComponentsInChildren<Solid>().ToList();

            for (int i = 0; i < colliders.Count; i++)
            {
                var body = colliders[i].gameObject.AddComponent<Rigidbody2D>();

                body.bodyType = RigidbodyType2D.Dynamic;
                body.mass = Mass.GetValue();
                body.gravityScale = Gravity.GetValue();
                body.velocity = new Vector2(VelocityX.GetValue(), VelocityY.GetValue());
                body.angularVelocity = Angular.GetValue();
                body.simulated = false;
                
                _generated_bodies.Add(body);
            }
        }
    }
}
