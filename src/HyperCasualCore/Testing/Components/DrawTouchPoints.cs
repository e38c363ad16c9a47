using System.Collections.Generic;

using HyperCasualCore.Runtime.Components.InputComponents;
using HyperCasualCore.Runtime.EventData;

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
            // Awake replaces the list, so any entries set in the Inspector are dropped at startup.
            Nodes = new List<TransformNode>();
        }

        public void Start()
        {
            // Handlers are registered in Start, after Awake, by which time Area is expected to be
            // set up.
            Area.Events.Touched.Call(HandleTouched);
            Area.Events.Lifted.Call(HandleLifted);
        }

        private void HandleLifted(object sender, TouchPointerArgs args)
        {
        }

        private void HandleTouched(object sender, TouchPointerArgs args)
        {
        }

        /// <summary>
        /// A pair of transform links: a parent and the next node.
        /// </summary>
        public class TransformNode
        {
            public Transform Parent;
            public Transform Next;
        }
    }
}
