/*
 * Drives the end-of-level screen. On wake it fills the completion label with the finished level
 * number. On start it hooks the next-level button and makes a rate-us request. Each frame it
 * checks for Escape. A back press goes first to the PSDK wrapper, then to the rate-us HUD, and
 * returns to the main menu only if neither handles it. When LevelIndex is zero, the label shows
 * LevelCount, and pressing next opens the main menu instead of loading a level.
 */
using HyperCasualCore.Runtime.Utilities.PsdkSupport;
using SnakeVsColors.Runtime.Data;
using SnakeVsColors.Runtime.Utilities.GameUtilities;
using SnakeVsColors.Runtime.Utilities.RateUsUtilities;
using UnityEngine;
using UnityEngine.UI;

namespace SnakeVsColors.Runtime.Components.InterfaceComponents
{
    public class EndLevelUI : MonoBehaviour
    {
        public PointerDownEvent StartNextLevel;
        public Text LevelCompleteDisplay;
        public GameObject rateusHud;

        public void Awake()
        {
            if (rateusHud != null)
            {
                rateusHud.SetActive(false);
            }

            InitializeCommonData.Perform();

            // The label's authored text is used as the format string, and the level number is
            // substituted into it.
            var messageText = LevelCompleteDisplay.text;
            var levelIndex = LevelMap.Instance.LevelIndex;
            // Example: with LevelCount 40 and LevelIndex 0 the label shows 40; with LevelIndex 7
            // it shows 7.
            levelIndex = levelIndex == 0 ? LevelMap.Instance.LevelCount : levelIndex;

            LevelCompleteDisplay.text = string.Format(messageText, levelIndex);
        }
        public void Start()
        {
            StartNextLevel.Pressed += LoadNextScene;
            // Passes the same number the label shows, so an index of zero reports LevelCount here
            // too.
            RateUsRequest.InEndLevel(rateusHud, LevelMap.Instance.LevelIndex == 0 ? LevelMap.Instance.LevelCount : LevelMap.Instance.LevelIndex);
        }
        public void Update()
        {
            HandleBackButton();
        }

        private void HandleBackButton()
        {
            if (!Input.GetKeyDown(KeyCode.Escape))
                return;

            var result = PSDKWrapper.Instance.HandleBackButton();
            if (result)
                return;

            if (rateusHud.GetComponent<RateUsHud>().ProcessBackButton())
                return;

            LoadMainMenu.Perform();
        }
        private void LoadNextScene(object sender, System.EventArgs args)
        {
            // Unsubscribes before loading so further presses cannot start a second load.
            StartNextLevel.Pressed -= LoadNextScene;

            var levelIndex = LevelMap.Instance.LevelIndex;
            switch (levelIndex)
            {
                case 0:
                    LoadMainMenu.Perform();
                    break;
                default:
                    LevelMap.Instance.LoadCurrentLevel();
                    break;
            }
        }
    }
}
