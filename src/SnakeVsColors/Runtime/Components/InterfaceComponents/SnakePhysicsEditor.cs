/*
 * Toggles a static Invulnerable flag from a button and writes the flag's name on the button's
 * child Text, both when enabled and after each toggle.
 */
using HyperCasualCore.Runtime.Enums;
using SnakeVsColors.Runtime.Components.SystemComponents;
using SnakeVsColors.Runtime.Data;
using UnityEngine;
using UnityEngine.UI;

namespace SnakeVsColors.Runtime.Components.InterfaceComponents
{
    public class SnakePhysicsEditor : MonoBehaviour
    {
        // Public Properties
        public static BooleanFlag Invulnerable { get; private set; }
        
        // Public Fields
        public Button InvulnerableButton;

        // Methods
        private void OnEnable()
        {
            var invulnerableText = InvulnerableButton.GetComponentInChildren<Text>();
            invulnerableText.text = Invulnerable.ToString();
        }
        public void ToggleInvulnerable()
        {
            // Any value other than OFF becomes OFF, so repeated presses alternate between ON and
            // OFF.
            Invulnerable = Invulnerable == BooleanFlag.OFF 
                               ? BooleanFlag.ON 
                               : BooleanFlag.OFF;

            // The label is looked up again on each toggle rather than cached.
            var invulnerableText = InvulnerableButton.GetComponentInChildren<Text>();
            invulnerableText.text = Invulnerable.ToString();
        }
    }
}
