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
            SlowInput.text = speeds.Slow.ToString();
            NormalInput.text = speeds.Normal.ToString();
            FastInput.text = speeds.Fast.ToString();

            Time.timeScale = 0;
        }
        private void OnDisable()
        {
            Time.timeScale = 1;
        }
        public void UpdateSlow(string value)
        {
            GameDesign.Instance.SnakeSpeed.Slow = float.Parse(value);
        }
        public void UpdateNormal(string value)
        {
            GameDesign.Instance.SnakeSpeed.Normal = float.Parse(value);
        }
        public void UpdateFast(string value)
        {
            GameDesign.Instance.SnakeSpeed.Fast = float.Parse(value);
        }
    }
}
