/*
 * Shows the live run score only in endless levels. On enable it hides the label for other level
 * types. In endless mode it seeds the text from ScoreManager and follows RunScoreUpdated until the
 * component is disabled.
 */
using HyperCasualCore.Runtime.Extensions.ComponentExtensions;
using SnakeVsColors.Runtime.Components.SystemComponents;
using SnakeVsColors.Runtime.Data;
using SnakeVsColors.Runtime.Enums;
using UnityEngine;
using UnityEngine.UI;

namespace SnakeVsColors.Runtime.Components.InterfaceComponents
{
    // A Component That Handles The Display Of Current Run Score
    public class RunScoreDisplay : MonoBehaviour
    {
        // Public Fields
        public Text Display;

        // Methods
        private void OnEnable()
        {
            Display.SetActive(LevelDriver.Instance.Type == LevelType.Endless);

            // Non-endless levels return here before subscribing, so only endless levels receive
            // score updates.
            if (!Display.gameObject.activeSelf)
                return;

            Display.text = ScoreManager.Instance.RunScore.ToString();
            ScoreManager.Instance.RunScoreUpdated += UpdateScore;
        }
        private void OnDisable()
        {
            ScoreManager.Instance.RunScoreUpdated -= UpdateScore;
        }
        private void UpdateScore(object sender, IntArgs args)
        {
            Display.text = args.Value.ToString();
        }
    }
}
