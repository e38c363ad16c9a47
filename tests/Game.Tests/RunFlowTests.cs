/*
 * Follows a run from death to revive or failure, and also covers the revive threshold, level-index
 * wrapping, the rate-us offer, high-score saving, Back and pause. Most tests reach a state by
 * playing, usually letting the unsteered Level-01 snake die until the Watch button of the revive
 * offer shows. They then choose a branch by tapping, pressing Back, waiting or going offline, and
 * check scenes and SDK lines in Printed. Some tests set singleton fields or PlayerPrefs directly
 * to reach an edge case without playing to it.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using HyperCasualCore.Runtime.Utilities.PsdkSupport;
using SnakeVsColors.Runtime.Component.SnakeComponents;
using SnakeVsColors.Runtime.Components.CollisionComponents;
using SnakeVsColors.Runtime.Components.LevelComponents;
using SnakeVsColors.Runtime.Components.SystemComponents;
using SnakeVsColors.Runtime.Data;
using SnakeVsColors.Runtime.Enums;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class RunFlowTests : GameTest
    {
        /// <summary>
        /// Polls done every 0.1 simulated seconds up to the limit and fails with "timed out" if it
        /// never holds. Stopping as soon as it holds keeps later steps from starting past the
        /// moment of interest. For example, a limit of 0.3 allows at most three steps.
        /// </summary>
        private static void RunUntil(Func<bool> done, float seconds)
        {
            for (var t = 0f; t < seconds && !done(); t += 0.1f)
            {
                Run(0.1f);
            }
            Assert.True(done(), "timed out");
        }

        // Level-01, not steered: the snake dies in the first middle segment and the revive offer opens.
        private void DieInLevelOne()
        {
            Launch();
            Tap("Levels");
            RunUntil(() => EngineHost.FindActive("Watch") != null, 20f);
        }

        [Fact]
        public void DeathWithoutReviveSavesScoreAndRunThenShowsTheFailAdAndTheMenu()
        {
            Launch();
            Tap("Endless");
            Run(1f);
            Steer(360f);
            Run(6f);
            Steer(-360f);
            // With no network, the run must reach the menu on its own within ten seconds and no
            // rewarded-video impression is logged.
            EngineHost.Reachability = NetworkReachability.NotReachable;
            RunUntil(() => SceneLoaded("MainMenu"), 10f);

            var score = ScoreManager.Instance.RunScore;
            Assert.True(score > 0);
            Assert.Equal(score, PlayerPrefs.GetInt("highscore"));
            // The run's score becomes the high score and is posted to the leaderboard, and in_run
            // is cleared.
            Assert.Equal(1, PlayerPrefs.GetInt("missionType"));
            Assert.Equal(0, PlayerPrefs.GetInt("in_run"));
            Assert.Contains("[PSDK] score " + score + " on leaderboard_high_score", Printed);
            Assert.Contains("[PSDK] interstitial shown at fail", Printed);
            Assert.DoesNotContain("rvImpression", Printed);
            Run(0.1f);
            Assert.Equal(score.ToString(), Text("Highscore"));
        }

        [Fact]
        public void WatchingTheVideoThenTappingRevivesTheSnakeAtItsSegmentBrieflyInvulnerable()
        {
            DieInLevelOne();
            var driver = LevelDriver.Instance;
            // The revive point is the current segment's y less its ExtraReviveOffset. The head
            // must land within one unit above it.
            var y = driver.CurrentSegment.transform.position.y - driver.CurrentSegment.ExtraReviveOffset;
            Tap("Watch");
            Tap("Revive");
            // The snake is alive again within 0.3 seconds. Its collider is off at first and back
            // on 0.4 seconds later, which gives the brief invulnerability.
            RunUntil(() => Snake.Instance.Lifecycle == SnakeLifecycle.Alive, 0.3f);

            Assert.InRange(Snake.Instance.Head.position.y, y, y + 1f);
            Assert.False(Snake.Instance.GetComponent<CircleCollider2D>().enabled);
            Run(0.4f);
            Assert.True(Snake.Instance.GetComponent<CircleCollider2D>().enabled);
            Assert.Contains("missionStartedType=revive", Printed);
            Assert.True(SceneLoaded("Level-01"));
        }

        // Endless: killed in the start segment, or unsteered in a later one; the revive rebuilds that segment as the
        // current one, and a rebuilt start segment, like the first, carries no score reporters.
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void EndlessReviveRebuildsTheSegmentTheSnakeDiedIn(bool inStartSegment)
        {
            Launch();
            Tap("Endless");
            Run(2f);
            var manager = LevelDriver.Instance.GetComponent<BatchManager>();
            if (inStartSegment)
            {
                // A threshold of 0 allows a revive in the start segment, where the direct Kill
                // places the death.
                PSDKWrapper.Instance.psdkData.reviveSegmentThresholdInEndless = 0;
                Snake.Instance.Kill(null);
            }
            RunUntil(() => EngineHost.FindActive("Watch") != null, 15f);
            var died = manager.CurrentSegment;
            Assert.Equal(inStartSegment, died == manager.StartSegment);
            Tap("Watch");
            Tap("Revive");
            RunUntil(() => Snake.Instance.Lifecycle == SnakeLifecycle.Alive, 0.3f);

            // The revive puts a new segment object in place of the one the snake died in.
            Assert.True(manager.CurrentSegment != null && manager.CurrentSegment != died);
            Assert.Equal(inStartSegment, manager.CurrentSegment.GetComponentsInChildren<ScoreReporter>().Length == 0);
        }

        /// <summary>
        /// Skip, Back and waiting out the offer all reach the menu and show the fail interstitial.
        /// The offline path goes through the no-internet popup and shows none. No rewarded video is
        /// shown in any case.
        /// </summary>
        [Theory]
        [InlineData("Skip", true)]
        [InlineData("back", true)]
        [InlineData("wait", true)]
        [InlineData("offline", false)]
        public void ARefusedOrFailedReviveGoesToTheMenu(string action, bool failAd)
        {
            DieInLevelOne();
            switch (action)
            {
                case "Skip": Tap("Skip"); break;
                case "back": Back(); break;
                case "offline":
                    EngineHost.Reachability = NetworkReachability.NotReachable;
                    Tap("Watch");
                    Assert.Equal("No internet connection", Text("NoInternet"));
                    Tap("OK");
                    break;
                case "wait":
                    // At 4.5 seconds the offer is still open. The RunUntil below gives it 3 more
                    // seconds to time out.
                    Run(4.5f);
                    Assert.False(SceneLoaded("MainMenu"));
                    break;
            }
            RunUntil(() => SceneLoaded("MainMenu"), 3f);
            Assert.Equal(failAd, Printed.Contains("[PSDK] interstitial shown at fail"));
            Assert.DoesNotContain("rewarded video shown", Printed);
        }

        [Fact]
        public void ReviveIsOfferedOnlyOncePerRun()
        {
            DieInLevelOne();
            Tap("Watch");
            Tap("Revive");
            // After the revived snake dies again no second offer appears, leaving one
            // rvImpression, two missionFailed events and then the fail interstitial.
            RunUntil(() => SceneLoaded("MainMenu"), 15f);

            Assert.Single(Regex.Matches(Printed, "event rvImpression"));
            Assert.Equal(2, Regex.Matches(Printed, "event missionFailed").Count);
            Assert.Contains("[PSDK] interstitial shown at fail", Printed);
        }

        // Finite: revive from the segment at the percentage of the level's templates (truncated); endless: after that many segments.
        [Theory]
        [InlineData("Levels", 25, 1, false)]
        [InlineData("Levels", 25, 2, true)]
        [InlineData("Endless", 3, 2, false)]
        [InlineData("Endless", 3, 3, true)]
        public void ReviveThresholdFollowsThePsdkData(string mode, int requirement, int progress, bool passed)
        {
            Launch();
            Tap(mode);
            Run(1f);
            var driver = LevelDriver.Instance;
            var data = PSDKWrapper.Instance.psdkData;
            // For a finite level, 25% of 10 templates is 2.5, truncated to 2, so index 1 fails and
            // index 2 passes. For endless mode, 3 passed segments are needed.
            if (mode == "Levels")
            {
                data.reviveBestScorePercentageRequirement = requirement;
                // Ten copies of the first template make the percentage easy to trace.
                driver.Templates = Enumerable.Repeat(driver.Templates[0], 10).ToList();
                driver.SegmentIndex = progress;
            }
            else
            {
                data.reviveSegmentThresholdInEndless = requirement;
                BatchManager.SegmentsPassed = progress;
            }
            Assert.Equal(passed, driver.IsReviveThreasholdPassed());
        }

        [Fact]
        public void AfterTheLastLevelTheIndexWrapsKeepingTheHighestAndNextGoesToTheMenu()
        {
            Launch();
            var map = LevelMap.Instance;
            // From the second-to-last index, one increment reaches the last one and records it as
            // highest_reached. The next increment wraps current_level to 0 without lowering
            // highest_reached.
            map.SetLevelIndex(map.LevelCount - 2);
            map.IncrementLevelIndex();
            Assert.Equal(map.LevelCount - 1, PlayerPrefs.GetInt("highest_reached"));
            map.IncrementLevelIndex();
            Assert.Equal(0, PlayerPrefs.GetInt("current_level"));
            Assert.Equal(map.LevelCount - 1, PlayerPrefs.GetInt("highest_reached"));

            // The end screen still reads "Level 40 Complete" and offers rate-us, and Next goes to
            // the menu instead of a level.
            SceneManager.LoadScene("EndLevel-UI");
            Run(0.1f);
            Assert.Equal("Level 40 Complete", Text("LevelComplete"));
            Assert.NotNull(EngineHost.FindActive("RateUs"));
            Assert.Contains("rate us popup impression", Printed);
            Tap("Next");
            Assert.True(SceneLoaded("MainMenu"));
        }

        [Fact]
        public void RateUsIsOfferedFromLevelFourAndOnceADay()
        {
            Launch();
            // Each tuple is (level index, hours since the last offer, expected offer). Index 3 is
            // too early and index 4 offers, so index 5 right after is refused. Moving the stored
            // time back 25 hours allows another offer.
            foreach (var (level, hoursAgo, offered) in new[] { (3, 0, false), (4, 0, true), (5, 0, false), (5, 25, true) })
            {
                if (hoursAgo > 0)
                {
                    TTPlayerPrefs.SetDateTime("RateUsOfferedTime", DateTime.Now.AddHours(-hoursAgo));
                }
                LevelMap.Instance.SetLevelIndex(level);
                SceneManager.LoadScene("EndLevel-UI");
                Run(0.1f);
                Assert.Equal(offered, EngineHost.FindActive("RateUs") != null);
            }
        }

        [Fact]
        public void HighScoreIsSavedOnlyWhenBeaten()
        {
            PlayerPrefs.SetInt("highscore", 9);
            Launch();
            var scores = ScoreManager.Instance;
            // A run of 5 against a stored 9 is not saved. Five more are added without a new
            // StartRun, so the second end sees 10 and saves it.
            scores.StartRun();
            scores.AddToRunScore(5);
            scores.HandleRunEnd();
            Assert.Equal(9, PlayerPrefs.GetInt("highscore"));
            scores.AddToRunScore(5);
            scores.HandleRunEnd();
            Assert.Equal(10, PlayerPrefs.GetInt("highscore"));
        }

        [Fact]
        public void BackAbandonsALevelAndLeavesTheEndScreenForTheMenu()
        {
            DieInLevelOne();
            Tap("Watch");
            Tap("Revive");
            Run(0.5f);
            // Back during the revived level reports missionAbandoned and returns to the menu. A
            // fresh level left with Back reports a second one.
            Back();
            Run(0.1f);
            Assert.Contains("[PSDK] event missionAbandoned", Printed);
            Assert.True(SceneLoaded("MainMenu"));

            Tap("Levels");
            Run(1f);
            Back();
            Run(0.1f);
            Assert.Equal(2, Regex.Matches(Printed, "event missionAbandoned").Count);
            Assert.True(SceneLoaded("MainMenu"));

            SceneManager.LoadScene("EndLevel-UI");
            Run(0.1f);
            // On the end screen the first Back only closes the rate-us popup, and the second
            // leaves for the menu.
            Back();
            Run(0.1f);
            Assert.Null(EngineHost.FindActive("RateUs"));
            Assert.True(SceneLoaded("EndLevel-UI"));
            Back();
            Run(0.1f);
            Assert.True(SceneLoaded("MainMenu"));
        }

        [Fact]
        public void PauseStopsTimeAndSavesTheRunAndResumeBringsTimeBack()
        {
            Launch();
            Tap("Levels");
            Run(1f);
            // Pausing sets timeScale to 0, so the head stays put, and saves the current segment's
            // name.
            EngineHost.Pause();
            var y = Snake.Instance.Head.position.y;
            Run(0.5f);
            Assert.Equal(0f, Time.timeScale);
            Assert.Equal(y, Snake.Instance.Head.position.y);
            Assert.Equal("Start-Segment", PlayerPrefs.GetString("segmentName"));

            EngineHost.Resume();
            Run(0.5f);
            // Resume brings timeScale back to 1, compared to three decimal places.
            Assert.Equal(1f, Time.timeScale, 3);
        }
    }
}
