/*
 * When any collider belonging to the snake enters this trigger, awards one run point and raises
 * Triggered. It then deactivates its object, so it cannot score again until reactivated.
 */
namespace SnakeVsColors.Runtime.Components.CollisionComponents
{
    using System;
    using SnakeVsColors.Runtime.Component.SnakeComponents;
    using SnakeVsColors.Runtime.Data;
    using HyperCasualCore.Runtime.Extensions;
    using HyperCasualCore.Runtime.Extensions.ObjectExtensions;
    using UnityEngine;

    public class ScoreReporter : MonoBehaviour
    {
        public event EventHandler Triggered;

        private void OnTriggerEnter2D(Collider2D other)
        {
            // Searches the collider's object and its ancestors, so any part of the snake counts.
            var snake = other.GetComponentInParent<Snake>();
            if (snake == null)
            {
                return;
            }

            ScoreManager.Instance.AddToRunScore(1);
            this.Raise(this.Triggered);
            this.gameObject.SetActive(false);
        }
    }
}
