/*
 * Drives one level run as a scene-wide singleton. Start initialises shared data and runs
 * InitializeRun, which loads the UI scenes additively, builds the Finite or Endless segment
 * layout, spawns the player and marks the run started. A snake death goes through
 * PerformPlayerDeath. It shakes the camera, waits, then either shows the revive HUD and polls
 * flags set by ReviveRVWatchedSuccessfully or ReviveRVNotWatched, or tries an interstitial and
 * returns to the main menu. interstitialPending, rvPassed and rvForReviveWatched are shared
 * between these coroutines and the revive callbacks, while level end, the Escape key and
 * application pause are handled separately.
 */
using HyperCasualCore.Logging;
using HyperCasualCore.Runtime.Extensions.ComponentExtensions;
using HyperCasualCore.Runtime.Extensions.TransformExtensions;
using HyperCasualCore.Runtime.Utilities.PsdkSupport;
using SnakeVsColors.Logging;
using SnakeVsColors.Runtime.Component.SnakeComponents;
using SnakeVsColors.Runtime.Components.CameraComponents;
using SnakeVsColors.Runtime.Components.LevelComponents;
using SnakeVsColors.Runtime.Data;
using SnakeVsColors.Runtime.Enums;
using SnakeVsColors.Runtime.Utilities.EndlessUtilities;
using SnakeVsColors.Runtime.Utilities.GameUtilities;
using SnakeVsColors.Runtime.Utilities.LevelUtilities;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using SnakeVsColors.Runtime.Components.CollisionComponents;
using SnakeVsColors.Runtime.Components.InterfaceComponents;

namespace SnakeVsColors.Runtime.Components.SystemComponents
{
	public class LevelDriver : MonoBehaviour
	{
		/// <summary>
		/// Chooses the layout generator, revive threshold and revive method; only Finite and
		/// Endless are handled, and any other value throws NotImplementedException.
		/// </summary>
		public LevelType Type;

		public SpeedType SpeedTarget;

		public ColorStateType ColorTarget;

		/// <summary>
		/// Set to New in Awake and switched to AfterRevive once a rewarded revive succeeds.
		/// </summary>
		public MissionStartType StartType = MissionStartType.New;

		public int TargetSegmentCount;

		public List<Segment> Templates;

		public List<Segment> Segments;

		/// <summary>
		/// Index into Segments read by CurrentSegment; in finite levels it is also the progress
		/// measure for the revive threshold.
		/// </summary>
		public int SegmentIndex;
		PSDKWrapper psdk;

		/// <summary>
		/// Set as soon as a revive is offered, so IsRevivePossible allows at most one offer per
		/// driver, even if that offer is skipped.
		/// </summary>
		public bool reviveUsed = false;
		ReviveHud reviveHud;
		static Action<float> ko;


		/// <summary>
		/// Assigned in Awake, so the most recently woken driver is the one reachable here.
		/// </summary>
		public static LevelDriver Instance
		{
			get; private set;
		}

		public Segment CurrentSegment
		{
			get
			{
				// The List indexer throws when SegmentIndex is outside Segments.
				return Segments[SegmentIndex];
			}
		}

		public Snake Snake
		{
			get; private set;
		}

		public Camera SnakeCamera
		{
			get; private set;
		}

		public Solid SnakeKiller
		{
			get; private set;
		}

		public void Awake()
		{
			Log.Message("Level Driver:Waking Up");
			// Overrides any inspector value, so each loaded level begins as a new mission.
			StartType = MissionStartType.New;
			Instance = this;

		}

		public void Start()
		{
			Log.Message("Level Driver:Starting");

			psdk = PSDKWrapper.Instance;
			InitializeCommonData.Perform();
			
		

			StartCoroutine(InitializeRun());
		}

		private IEnumerator InitializeRun()
		{
			Log.Message("Level Driver::Initializing Run");

			EndlessRunCounter.IncrementNewCount();
			EndlessRunCounter.IncrementRunCount();

			ScoreManager.Instance.StartRun();
			// LoadUI yields one frame, giving the additively loaded UI scenes time to finish
			// loading before the layout and player are built.
			yield return StartCoroutine(LoadUI());
			GenerateLayout();
			if (Debug.isDebugBuild)
			{
				// InitializeSegmentCount is Conditional on DEBUG, so in builds without that symbol
				// the call is removed whatever isDebugBuild says.
				InitializeSegmentCount();
			}

			yield return new WaitForSeconds(0.2f);
			LoadPlayer();
			BlackScreenCamera.Hide();
			SendDeltaEvent.missionStarted();
			RunStatistics.SetRunStarted();

		}

		private IEnumerator LoadUI()
		{
			SceneManager.LoadScene("Level-UI", LoadSceneMode.Additive);

			if (Debug.isDebugBuild)
			{
				SceneManager.LoadScene("Debug-UI", LoadSceneMode.Additive);
			}

			yield return null;
		}

		[System.Diagnostics.Conditional("DEBUG")]
		private void InitializeSegmentCount()
		{
			// A Finite level with 12 templates shows "1/12"; an Endless level shows just "1".
			var suffix = Type == LevelType.Endless ? string.Empty : string.Format("/{0}", Templates.Count);
			var display = string.Format("1{0}", suffix);
			SegmentCountDisplay.Instance.Display.text = display;
		}

		public void HandleLevelEndReached(object sender, EventArgs args)
		{
			StartCoroutine(PerformLevelEnd());
		}

		private void LoadPlayer()
		{
			// The prefab comes from Resources and must hold Snake and PullSnake components in its
			// children, or the calls below throw NullReferenceException.
			GameObject prefab = Resources.Load<GameObject>("Players/DefaultPlayer");
			GameObject root = Instantiate(prefab);

			root.SetActive(true);

            // Speed and colour come from the inspector targets; the snake is lifted by
            // GameDesign.LevelStartVerticalOffset, and its Died event is routed to
            // HandlePlayerDeath.
            Snake = root.GetComponentInChildren<Snake>().Initialize(SpeedTarget).ChangeState(ColorTarget);
			Snake.Head.AddGlobalPositionY(GameDesign.Instance.LevelStartVerticalOffset);
			Snake.Died.Call(HandlePlayerDeath);


			var pullSnake = root.GetComponentInChildren<PullSnake>().Initialize(Snake);
			// PerformPlayerDeath later looks up CameraShake and the parent PullSnake from this
			// camera, so it must sit under the PullSnake.
			SnakeCamera = pullSnake.GetComponentInChildren<Camera>();

			PerformSnakeDebugOperations(root);


		}

		[System.Diagnostics.Conditional("DEBUG")]
		private void PerformSnakeDebugOperations(GameObject root)
		{
			var component = root.GetComponentInChildren<Snake>();

			// This can only turn invulnerability on; a snake that is already invulnerable stays
			// invulnerable.
			component.Invulnerable = component.Invulnerable
				|| SnakePhysicsEditor.Invulnerable == HyperCasualCore.Runtime.Enums.BooleanFlag.ON;
		}

		private void GenerateLayout()
		{
			switch (Type)
			{
				case LevelType.Finite: GenerateFiniteLayout.Perform(this); break;
				case LevelType.Endless: GenerateEndlessLayout.Perform(this); break;
				default: throw new NotImplementedException("Level type has no layout generator");
			}
		}

		private void HandlePlayerDeath(object sender, SnakeDeathArgs args)
		{
			// Stored before the coroutine starts, so SnakeKiller is readable for the rest of the
			// death sequence.
			SnakeKiller = args.Obstacle;
			StartCoroutine(PerformPlayerDeath());
		}

		private IEnumerator PerformPlayerDeath()
		{
			Debug.Log("LevelDriver::Perform Player Death");

			// The highscore and run state are saved before any delay, so they persist whichever
			// branch follows.
			ScoreManager.Instance.HandleRunEnd();
			RunStatistics.SaveCurrentRunState();

			const float ResultDelay = 0.3f;

			var shake = SnakeCamera.GetComponent<CameraShake>();

			var pullSnake = SnakeCamera.GetComponentInParent<PullSnake>();
			
			shake.TriggerShake();
			// The total wait is AfterDeathDuration plus 0.3 s, for example 1.0 + 0.3 = 1.3 s,
			// before the revive decision.
			yield return new WaitForSeconds(pullSnake.AfterDeathDuration);
			yield return new WaitForSeconds(ResultDelay);

			// Re-armed on every death; the revive callbacks and AttemptInterstitial clear it.
			interstitialPending = true;
            var revive = IsRevivePossible();

			SendDeltaEvent.missionFailed();
			if ( revive == true)
			{
				
                // Marked before the ad is shown, so a second death in this run gets no revive
                // offer.
                reviveUsed = true;
				reviveHud = ReviveHud.Instance;
				reviveHud.levelDriver = this;
				reviveHud.gameObject.SetActive(true);
				SendDeltaEvent.rvImpression();
				// Blocks this coroutine until one of the revive callbacks sets rvPassed.
				yield return StartCoroutine(WaitForRVWatch());
		

			}
			else
			{
                // Without a revive, the leaderboard is updated, an interstitial is tried at the
                // fail location, and only then is the main menu loaded.
                psdk.RequestUpdateLeaderboard(ScoreManager.Instance.RunScore);
				wantedLocation = PSDKWrapper.PSDKLocation.fail;
                yield return StartCoroutine(AttemptInterstitial());
				LoadMainMenu.Perform();
				RunStatistics.RemoveRunStarted();
			}
		}
		/// <summary>
		/// Polled every 0.2 s by WaitForRVWatch; it is assigned only by the two revive callbacks,
		/// and both set it to true.
		/// </summary>
		bool rvPassed;
		bool rvForReviveWatched;
        private IEnumerator WaitForRVWatch()
		{
			reviveHud.StartCount();
			// Cleared first, so only a callback received during this wait decides the outcome.
			rvForReviveWatched = false;
			while (rvPassed == false)
			{
				yield return new WaitForSeconds(0.2f);
			}

			Debug.Log("WaitForRVWatch: rvPassed rvForReviveWatched=" + rvForReviveWatched + " interstitialPending=" + interstitialPending);
            
			// A watched ad revives the snake in place, according to level type, and hides the HUD;
			// otherwise the run ends as it would without a revive.
			if (rvForReviveWatched == true)
			{
				SendDeltaEvent.rvWatched();
				StartType = MissionStartType.AfterRevive;
				switch (Type)
				{
					case LevelType.Finite: ReviveSnakeInFiniteLevel(); break;
					case LevelType.Endless: ReviveSnakeInEndlessLevel(); break;
					default: throw new NotImplementedException("revival in requeted level type is not supported");
				}
				reviveHud.gameObject.SetActive(false);

			}
			else
			{
                psdk.RequestUpdateLeaderboard(ScoreManager.Instance.RunScore);
				// Skipped when ReviveRVNotWatched reported a failure or a watched ad cleared
				// interstitialPending.
				if (interstitialPending == true)
				{
					wantedLocation = PSDKWrapper.PSDKLocation.fail;
					yield return StartCoroutine(AttemptInterstitial());
				}
				LoadMainMenu.Perform();
				RunStatistics.RemoveRunStarted();
			}
		}

		bool interstitialPending = true;
        PSDKWrapper.PSDKLocation wantedLocation = PSDKWrapper.PSDKLocation.sessionStart;

        public bool IsRevivePossible()
		{
			// All four must hold: no revive offered yet, the progress threshold passed,
			// psdk.IsRVReady true, and an internet connection present.
			return !reviveUsed && IsReviveThreasholdPassed() && psdk.IsRVReady() && psdk.networkCheck.HasInternetConnection();
        }

        public bool IsReviveThreasholdPassed()
		{
			switch (Type)
			{
				case LevelType.Endless: return IsReviveThresholdPassedForEndless();
				case LevelType.Finite: return IsReviveThresholdPassedForLevel();
				default: throw new NotImplementedException("level type has no associated revive threshold");
			}
        }

		/// <summary>
		/// With 20 templates and a requirement of 50, required is 10, so a revive is offered from
		/// SegmentIndex 10. The cast truncates: 25% of 10 gives 2.
		/// </summary>
		private bool IsReviveThresholdPassedForLevel()
		{
			float total = Templates.Count;
			float current = SegmentIndex;
			// The percentage from psdkData is scaled to a fraction before being applied to the
			// template count.
			float threshold = 0.01f * psdk.psdkData.reviveBestScorePercentageRequirement;
            int required = (int) (total * threshold);
			return current >= required;

		}

		private bool IsReviveThresholdPassedForEndless()
		{
			var requirement = psdk.psdkData.reviveSegmentThresholdInEndless;
			// With a requirement of 5, a revive becomes possible once BatchManager.SegmentsPassed
			// reaches 5.
			return BatchManager.SegmentsPassed >= requirement;
        }


		public void ReviveRVNotWatched(bool isExpired = false, bool isFailed = false)
		{
            // A failure also cancels the interstitial that WaitForRVWatch would otherwise try.
            if (isFailed)
            {
				interstitialPending = false;
			
            }
			rvForReviveWatched = false;
			rvPassed = true;
        }

		public void ReviveRVWatchedSuccessfully()
		{
			rvForReviveWatched = true;
			// A watched revive ad replaces the interstitial for this death.
			interstitialPending = false;
			rvPassed = true;
		}

		/// <summary>
		/// Shows the ad at wantedLocation only while interstitialPending is set, waits frame by
		/// frame for the Then callback, logs an ad show on success, and clears interstitialPending
		/// afterwards in either case.
		/// </summary>
		public IEnumerator AttemptInterstitial()
		{
			if (interstitialPending == true)
			{


				bool attemptResult = false;
				bool attemptComplete = false;
				PSDKWrapper.Instance.ShowLocation(wantedLocation, false).Then((result) =>
				{
					attemptResult = result;
					attemptComplete = true;
				});

				while (attemptComplete == false)
				{
					yield return null;
				}
				Debug.Log("Psdk OnShowInterstitialDone " +
							"result=" + attemptResult);

				if (attemptResult == true)
				{
					PSDKWrapper.Instance.LogEventAdShow();
				}
			}
			interstitialPending = false;
			yield return null;
		}

		private IEnumerator PerformLevelEnd()
		{
			// Run state is saved and the run-started mark removed before the level index advances;
			// Single mode then replaces every loaded scene with the end screen.
			RunStatistics.SaveCurrentRunState();
			SendDeltaEvent.missionCompleted();
			RunStatistics.RemoveRunStarted();
			LevelMap.Instance.IncrementLevelIndex();

			yield return new WaitForSeconds(0.2f);
			SceneManager.LoadScene("EndLevel-UI", LoadSceneMode.Single);
		}
		

		public void Update()
		{
			HandleBackButton();
		}

		private void HandleBackButton()
		{
			if (Input.GetKeyDown(KeyCode.Escape) == false)
			{
				return;
			}

			// Escape has this priority: close the no-internet panel first, then skip an open
			// revive offer, and otherwise abandon the mission.
			if (reviveHud != null && reviveHud.noInternetHud.activeInHierarchy == true)
			{
				reviveHud.NoInternetOkButtonClicked();
				return;
			}

			if (reviveHud != null && reviveHud.gameObject.activeInHierarchy == true)
			{
				reviveHud.SkipReviveClicked();
			}
			else
			{
				SendDeltaEvent.missionAbandoned();
				LoadMainMenu.Perform();
				RunStatistics.RemoveRunStarted();

			}
			
		}

		private void ReviveSnakeInEndlessLevel()
		{
			// Endless revival is delegated to the BatchManager on the same GameObject.
			var manager = GetComponent<BatchManager>();
			manager.ReviveSnake();
		}

		private void ReviveSnakeInFiniteLevel()
		{

			// All segments and the snake are hidden before InitializeSegments rebuilds them;
			// segments before SegmentIndex are then hidden again, so play resumes at the current
			// one.
			foreach (var segment in Segments)
			{
				segment.SetActive(false);
			}

			Snake.SetActive(false);

			GenerateFiniteLayout.InitializeSegments(this);

			for (int i = 0; i < SegmentIndex; i++)
			{
				Segments[i].SetActive(false);
			}

			Snake.Revive(Segments[SegmentIndex]);
			Snake.SetActive(true);
			// The revived snake is briefly invulnerable, and the PullSnake camera rig is re-bound
			// to it.
			Snake.TriggerTimedInvulnerability();

			SnakeCamera.GetComponentInParent<PullSnake>().ReInitialize(Snake);
			SendDeltaEvent.missionStarted();


			// After a revive at Segments[4], SegmentIndex is left at 3.
			SegmentIndex--;
		}

		private void OnApplicationFocus(bool has_focus)
		{
			// Losing focus is treated as a pause and regaining it as a resume.
			OnApplicationPause(!has_focus);
		}

		private void OnApplicationPause(bool paused)
		{
			if (paused == true)
			{
				// Freezes time-scaled gameplay and saves run state while paused.
				Time.timeScale = 0;
				RunStatistics.SaveCurrentRunState();
			}
			else
			{
				const float TransitionDuration = 0.2f;
				// Eases timeScale from 0 back to 1 over 0.2 s; the tween ignores time scale
				// because it could not advance while timeScale is 0.
				LeanTween.value(0, 1, TransitionDuration).setOnUpdate((value) => Time.timeScale = value).setIgnoreTimeScale(true);
			}
		}
	}
}
