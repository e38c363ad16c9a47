/*
 * Edits the current level through a text field that counts from one, while LevelMap stores a
 * zero-based index; input is parsed, clamped to 0–39, stored and echoed back.
 */
using SnakeVsColors.Runtime.Data;
using UnityEngine;
using UnityEngine.UI;

namespace SnakeVsColors.Runtime.Components.InterfaceComponents
{
    public class LevelSelectionField : MonoBehaviour
    {
        // Public Fields
        public InputField Field;

        // Methods
        private void OnEnable()
        {
            Field.text = (LevelMap.Instance.LevelIndex + 1).ToString();
        }
        public void UpdateLevel(string input)
        {
            // Unparseable input keeps the current level. Example: typing 0 gives -1, clamped to 0
            // and shown as 1; typing 50 gives 49, clamped to 39 and shown as 40.
            var level = (int.TryParse(input, out var typed) ? typed : LevelMap.Instance.LevelIndex + 1) - 1;
            const int lastLevel = 39;
            var clampedLevel = level < 0 
                                   ? 0 
                                   : level > lastLevel 
                                       ? lastLevel 
                                       : level;

            LevelMap.Instance.LevelIndex = clampedLevel;
            Field.text = (clampedLevel + 1).ToString();
        }
    }
}
