/*
 * Advances the level's segment counter when the snake enters this trigger, raises Triggered and
 * deactivates itself so each activation counts once. In debug builds it also shows the current
 * segment's name and its position in the level on screen.
 */
namespace SnakeVsColors.Runtime.Components.CollisionComponents
{
    using System;
    using System.Diagnostics;
    using SnakeVsColors.Runtime.Component.SnakeComponents;
    using SnakeVsColors.Runtime.Components.InterfaceComponents;
    using SnakeVsColors.Runtime.Components.LevelComponents;
    using SnakeVsColors.Runtime.Components.SystemComponents;
    using SnakeVsColors.Runtime.Enums;
    using HyperCasualCore.Runtime.Extensions;
    using HyperCasualCore.Runtime.Extensions.ObjectExtensions;
    using UnityEngine;

    public class SegmentReporter : MonoBehaviour
    {
        public event EventHandler Triggered;

        private void OnTriggerEnter2D(Collider2D other)
        {
            var snake = other.GetComponentInParent<Snake>();
            if (snake == null)
            {
                return;
            }

            // Incremented before Triggered is raised, so handlers already see the new index.
            LevelDriver.Instance.SegmentIndex++;

            this.Raise(this.Triggered);
            this.gameObject.SetActive(false);
            this.OutputSegmentName();
        }

        /// <summary>
        /// Calls to this method are dropped from builds compiled without the DEBUG symbol, and the
        /// runtime check below skips it outside development builds.
        /// </summary>
        [Conditional("DEBUG")]
        private void OutputSegmentName()
        {
            if (!UnityEngine.Debug.isDebugBuild)
            {
                return;
            }

            SegmentNameDisplay.Instance.Display.text = this.GetComponentInParent<Segment>().name;

            string total = $"/{LevelDriver.Instance.Templates.Count}";
            total = LevelDriver.Instance.Type == LevelType.Endless
                ? string.Empty
                : total;
            
            // The shown count starts from one. With SegmentIndex 2 and ten templates the text
            // reads "3/10", or "3" in an endless level.
            string count = $"{LevelDriver.Instance.SegmentIndex + 1}{total}";
            SegmentCountDisplay.Instance.Display.text = count;
        }
    }
}
