/*
 * Exposes its Text label through a static Instance, set in Awake to the latest woken copy, so
 * other code can reach the label without a scene reference.
 */
using SnakeVsColors.Runtime.Components.SystemComponents;
using UnityEngine;
using UnityEngine.UI;

namespace SnakeVsColors.Runtime.Components.InterfaceComponents
{
    public class SegmentCountDisplay : MonoBehaviour
    {
        // Public Properties
        public static SegmentCountDisplay Instance { get; private set; }

        // Public Fields
        public Text Display;

        // Methods
        public void Awake()
        {
            Instance = this;
        }
    }
}
