/*
 * Lets the three snake speeds in GameDesign be edited live. Enabling it copies slow, normal and
 * fast into input fields and pauses the game by setting Time.timeScale to 0. Disabling it sets
 * timeScale back to 1, not to any earlier value.
 */
using System.Globalization;
using SnakeVsColors.Runtime.Data;
using UnityEngine;
using UnityEngine.UI;

namespace SnakeVsColors.Runtime.Components.InterfaceComponents
{
    public class SnakeSpeedEditor : MonoBehaviour
    {
        // Public Fields
        public InputField SlowInput;
        public InputField NormalInput;
        public InputField FastInput;
        
        // Methods
        private void OnEnable()
        {
            var speeds = GameDesign.Instance.SnakeSpeed;
            // Invariant culture on both formatting and parsing keeps '.' as the decimal separator,
            // so a value such as 2.5 round-trips on any device locale.
            SlowInput.text = speeds.Slow.ToString(CultureInfo.InvariantCulture);
            NormalInput.text = speeds.Normal.ToString(CultureInfo.InvariantCulture);
            FastInput.text = speeds.Fast.ToString(CultureInfo.InvariantCulture);

            Time.timeScale = 0;
        }
        private void OnDisable()
        {
            Time.timeScale = 1;
        }
        public void UpdateSlow(string value)
        {
            // Unparseable text leaves the stored speed unchanged, and the field is not reset.
            if (float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out var speed))
                GameDesign.Instance.SnakeSpeed.Slow = speed;
        }
        public void UpdateNormal(string value)
        {
            if (float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out var speed))
                GameDesign.Instance.SnakeSpeed.Normal = speed;
        }
        public void UpdateFast(string value)
        {
            if (float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out var speed))
                GameDesign.Instance.SnakeSpeed.Fast = speed;
        }
    }
}
