/*
 * Publishes its Text label through a static Instance assigned in Awake; the latest woken copy
 * replaces any earlier one.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SnakeVsColors.Runtime.Components.InterfaceComponents
{
    public class SegmentNameDisplay : MonoBehaviour
    {
        // Public Properties
        public static SegmentNameDisplay Instance { get; private set; }

        // Public Fields
        public Text Display;

        // Methods
        public void Awake()
        {
            Instance = this;
        }
    }
}
