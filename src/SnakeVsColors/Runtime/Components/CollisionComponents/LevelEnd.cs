/*
 * Marks the end of a level. When a collider carrying Snake enters its trigger, it sends Reached
 * and then calls PutToSleep on that snake, in that order. Awake creates the event with this
 * component as the sender, and Initialize moves the object to the Obstacle layer.
 */
using UnityEngine;
using HyperCasualCore.Runtime.Data;
using HyperCasualCore.Runtime.Extensions;
using SnakeVsColors.Runtime.Component.SnakeComponents;
using SnakeVsColors.Runtime.Data;
using Event = HyperCasualCore.Runtime.Data.Event;

namespace SnakeVsColors.Runtime.Components.CollisionComponents
{
    public class LevelEnd : CollisionElement
    {
        public Event Reached;

        public override void Initialize()
        {
            gameObject.layer = LayerMask.NameToLayer("Obstacle");
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            var snake = other.GetComponent<Snake>();

            if (snake == null)
            {
                return;
            }

            Reached.Send();

            snake.PutToSleep();
        }

        private void Awake()
        {
            Reached = new Event(this);
        }
    }
}
