/*
 * Keeps a static Selected integer that is edited through an input field. Valid integers replace
 * it; other input is ignored, and the field reverts to the stored value.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SnakeVsColors.Runtime.Components.InterfaceComponents
{
    public class SegmentSelectionField : MonoBehaviour
    {
        // Public Static Fields
        public static int Selected;

        // Public Fields
        public InputField Field;

        // Methods
        private void OnEnable()
        {
            Field.text = Selected.ToString();
        }
        public void UpdateSegment(string input)
        {
            if (int.TryParse(input, out var segment))
                Selected = segment;
            // Rewriting the field on every edit also normalizes text such as leading zeros.
            Field.text = Selected.ToString();
        }
    }
}
