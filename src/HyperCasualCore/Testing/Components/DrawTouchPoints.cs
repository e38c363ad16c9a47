/*
 * Puts debug markers where touches land and lift. A touch-down destroys all earlier markers and
 * starts a fresh "Touch-Down" marker. A lift adds a "Touch-Up" marker and links it to the down
 * marker when that marker is alone. Nodes holds the markers from one touch until the next
 * touch-down clears them.
 */
using System.Collections.Generic;

using HyperCasualCore.Runtime.Components.InputComponents;
using HyperCasualCore.Runtime.EventData;
using HyperCasualCore.Runtime.Utilities.EntityUtilities;

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace HyperCasualCore.Testing.Components
{
    public class DrawTouchPoints : MonoBehaviour
    {
        public TouchArea Area;

        public List<TransformNode> Nodes;

        public void Awake()
        {
            // Created in Awake, before Start subscribes the handlers, so neither handler sees a
            // null list.
            Nodes = new List<TransformNode>();
        }

        public void Start()
        {
            Area.Events.Touched.Call(HandleTouched);
            Area.Events.Lifted.Call(HandleLifted);
        }

        /// <summary>
        /// Only the touch-down node, alone in Nodes, is linked to the lift's marker.
        /// </summary>
        private void HandleLifted(object sender, TouchPointerArgs args)
        {
            var marker = GenerateEntity.Perform("Touch-Up", transform).transform;
            marker.position = args.Data.position;

            if (Nodes.Count == 1)
            {
                Nodes[0].Next = marker;
            }

            // Lift markers are tracked too, so the next touch-down destroys them. A second lift
            // without a new touch finds two nodes and links nothing.
            Nodes.Add(new TransformNode { Parent = marker });
        }

        private void HandleTouched(object sender, TouchPointerArgs args)
        {
            foreach (var node in Nodes)
            {
                // Only each node's Parent is destroyed. Any Next refers to another node's Parent,
                // so it is destroyed through that node.
                Destroy(node.Parent.gameObject);
            }

            Nodes.Clear();

            var marker = GenerateEntity.Perform("Touch-Down", transform).transform;
            marker.position = args.Data.position;
            Nodes.Add(new TransformNode { Parent = marker });
        }

        /// <summary>
        /// Pairs a marker with the marker that follows it. Next stays null unless HandleLifted sets
        /// it.
        /// </summary>
        public class TransformNode
        {
            public Transform Parent;
            public Transform Next;
        }
    }
}
