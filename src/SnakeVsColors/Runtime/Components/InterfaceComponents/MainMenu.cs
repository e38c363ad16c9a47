/*
 * Runs the main menu. A loading view stays up until the PSDK reports ready. The menu fills the
 * highscore and run-score labels, initializes the PSDK core and shows a banner, then hooks the
 * level and endless buttons one frame later. Pressing either button unhooks all listeners and
 * shows a black screen. If the run is flagged as a retry, it waits for a retry interstitial and
 * counts failures before loading the scene. Escape is offered in turn to the PSDK, the no-internet
 * HUD, the rate-us HUD and the settings menu; if none handles it, the game quits.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using HyperCasualCore.Logging;
using HyperCasualCore.Runtime.Utilities.PsdkSupport;
using SnakeVsColors.Runtime.Components.CameraComponents;
using SnakeVsColors.Runtime.Data;
using SnakeVsColors.Runtime.Utilities.GameUtilities;
using SnakeVsColors.Runtime.Utilities.RateUsUtilities;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

namespace SnakeVsColors.Runtime.Components.InterfaceComponents
{
    public class MainMenu : MonoBehaviour
    {
        // Public Properties
        public static MainMenu Instance { get; private set; }

        // Public Fields
        public PointerDownEvent StartLevels;
        public PointerDownEvent StartEndless;

        public Text HighscoreDisplay;
        public Text RunScoreDisplay;
        public GameObject loadingView;
        public GameObject settingsMenu;
        public GameObject rateusHud;
        public GameObject noInternetHUD;
        public List<GameObject> mainMenuUI;
        public MainMenuBackHandler BackStack;

        // Private Fields
        private PSDKWrapper psdk;
        /// <summary>
        /// Location that AttemptInterstitial passes to ShowLocation; both start coroutines switch
        /// it to retry before asking for an ad.
        /// </summary>
        private PSDKWrapper.PSDKLocation wantedLocation = PSDKWrapper.PSDKLocation.sessionStart;

        // Methods
        public void Awake()
        {
            Log.Message("Main Menu::Waking Up");

            // Instance points at the most recently woken menu.
            Instance = this;

            if (rateusHud != null)
            {
                rateusHud.SetActive(false);
            }

            // If the PSDK is not ready yet, the menu stays hidden behind the loading view until
            // PSDKReadyEvent calls HandlePsdkReady.
            if (PSDKWrapper.IsPsdkReady)
            {
                ToggleLoadingScreen(false);
            }
            else
            {
                ToggleLoadingScreen(true);
                PSDKWrapper.PSDKReadyEvent += HandlePsdkReady;
            }
        }
        private void ToggleLoadingScreen(bool toggle)
        {
            Log.Message("Main Menu::Toggle Loading Screen::{0}", toggle);

            loadingView.SetActive(toggle);

            // Each call sets the loading view and every main menu item to opposite visibility.
            var rest = !toggle;
            foreach (var item in mainMenuUI)
            {
                item.SetActive(rest);
            }
        }
        private void HandlePsdkReady()
        {
            ToggleLoadingScreen(false);
            // Once the PSDK is ready, it also tries to send a mission-abandoned statistic.
            RunStatistics.TrySendMissionAbandoned();
        }
        private void OnDestroy()
        {
            // Unsubscribes so a destroyed menu is not called back if the PSDK becomes ready later.
            PSDKWrapper.PSDKReadyEvent -= HandlePsdkReady;
        }

        public void Start()
        {
            InitializeCommonData.Perform();

            HighscoreDisplay.text = ScoreManager.Instance.GetHighscore().ToString();
            RunScoreDisplay.text = ScoreManager.Instance.RunScore.ToString();

            psdk = PSDKWrapper.Instance;
            // RunIsRetry is stored as the negation of InitializePSDKCore's result; LoadEndless and
            // LoadLevel read it to decide whether to wait for a retry interstitial.
            var result = psdk.InitializePSDKCore();
            TTPlayerPrefs.SetBool("RunIsRetry", !result);
            psdk.ShowBanner();

            // The rate-us request is made only on that same false result.
            if (!result)
            {
                RateUsRequest.InMainMenu(rateusHud);
            }

            StartCoroutine(InitializeMenu());
        }
        public void Update()
        {
            HandleBackButton();
        }
        private void HandleBackButton()
        {
            if (!Input.GetKeyDown(KeyCode.Escape))
                return;

            var result = psdk.HandleBackButton();
            if (result)
                return;

            // Each handler returns true when it consumed the press, which stops the chain at the
            // topmost open panel.
            if (DeactivateTarget.Perform(noInternetHUD))
                return;

            if (rateusHud.GetComponent<RateUsHud>().ProcessBackButton())
                return;

            if (DeactivateTarget.Perform(settingsMenu))
                return;

            QuitGame.Perform();
        }
        private IEnumerator InitializeMenu()
        {
            // Waits one frame before hooking the buttons and the no-internet event.
            yield return null;

            StartLevels.Pressed += LoadLevel;
            StartEndless.Pressed += LoadEndless;

            PSDKWrapper.NoInternetEvent += PsdkWrapperOnNoInternetEvent;
            LoadMainMenuDebug.Perform();
        }

        private void PsdkWrapperOnNoInternetEvent()
        {
            noInternetHUD.SetActive(true);
        }

        private void LoadEndless(object sender, EventArgs args)
        {
            // Unhooks both buttons first, so a second press of either cannot start another load.
            RemoveListeners();

            BlackScreenCamera.Show();
            StartCoroutine(AttemptInterstitialAnsStartEndlessRun());
        }
        private IEnumerator AttemptInterstitialAnsStartEndlessRun()
        {
            var runIsRetry = TTPlayerPrefs.GetBool("RunIsRetry", false);
            if (runIsRetry)
            {
                wantedLocation = PSDKWrapper.PSDKLocation.retry;
                yield return StartCoroutine(AttemptInterstitial());
                // Example: with RunFails stored as 4, this run raises it to 5 and shows the banner
                // again; at 6 or more it does not.
                var numFails = TTPlayerPrefs.GetInt("RunFails", 0) + 1;
                TTPlayerPrefs.SetInt("RunFails", numFails);
                if (numFails == 5)
                {
                    psdk.ShowBanner();
                }
            }

            Log.Message("Loading::Endless Level");
            SceneManager.LoadScene("Level-00");
        }
        private void LoadLevel(object sender, EventArgs args)
        {
            RemoveListeners();

            BlackScreenCamera.Show();
            StartCoroutine(StartLevel());
        }
        private IEnumerator StartLevel()
        {
            var runIsRetry = TTPlayerPrefs.GetBool("RunIsRetry", false);
            if (runIsRetry)
            {
                wantedLocation = PSDKWrapper.PSDKLocation.retry;
                // Same retry sequence as the endless path: interstitial, failure count, banner on
                // the fifth failure.
                yield return StartCoroutine(AttemptInterstitial());
                var numFails = TTPlayerPrefs.GetInt("RunFails", 0) + 1;
                TTPlayerPrefs.SetInt("RunFails", numFails);
                if (numFails == 5)
                {
                    psdk.ShowBanner();
                }
            }

            if (LevelMap.Instance == null)
            {
                Log.Error("Level Map Instance Is Null");
            }

            LevelMap.Instance.LoadCurrentLevel();
        }

        public IEnumerator AttemptInterstitial()
        {
            var attemptResult = false;
            var attemptComplete = false;

            // ShowLocation returns a promise; its callback only sets these two flags.
            psdk.ShowLocation(wantedLocation, false).Then((result) =>
            {
                attemptResult = result;
                attemptComplete = true;
            });

            // Yields one frame at a time until the callback runs, so callers that use yield return
            // StartCoroutine wait for the ad to finish.
            while (!attemptComplete)
            {
                yield return null;
            }

            Debug.Log("Psdk OnShowInterstitialDone result=" + attemptResult);
            // The ad-show event is logged only when the promise resolved true.
            if (attemptResult)
            {
                psdk.LogEventAdShow();
            }

            yield return null;
        }
        private void RemoveListeners()
        {
            StartEndless.Pressed -= LoadEndless;
            StartLevels.Pressed -= LoadLevel;
            PSDKWrapper.NoInternetEvent -= PsdkWrapperOnNoInternetEvent;
        }
    }
}
