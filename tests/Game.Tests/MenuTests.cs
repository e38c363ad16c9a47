/*
 * Exercises the main menu through the test host. Each test seeds PlayerPrefs, launches, taps named
 * buttons and advances simulated time with Run. It then checks which objects are active, which
 * scenes are loaded and which SDK lines were captured in Printed. Ads, fail counters and
 * abandonment reports depend on what an earlier visit left in PlayerPrefs, so several tests leave
 * with Back and come back before asserting. Order matters: panels are checked right after a tap,
 * before Run lets loading finish.
 */
using SnakeVsColors.Runtime.Components.InterfaceComponents;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class MenuTests : GameTest
    {
        [Fact]
        public void LaunchShowsTheMenuWithScoresOnceTheSdkIsReady()
        {
            // Seeding the saved high score before the first scene loads lets the test check that
            // the menu later shows it as the text "42".
            PlayerPrefs.SetInt("highscore", 42);
            EngineHost.LoadFirstScene();
            // The loading screen is up as soon as the first scene loads. One simulated second
            // later it is gone and the session-start interstitial has been logged.
            Assert.True(EngineHost.FindActive("Loading") != null);

            Run(1f);

            Assert.Null(EngineHost.FindActive("Loading"));
            Assert.Equal("42", MainMenu.Instance.HighscoreDisplay.text);
            Assert.Contains("[PSDK] interstitial shown at sessionStart", Printed);
            // With the default debug-build setting, the menu's debug scene is loaded as well.
            Assert.True(SceneLoaded("MainMenuDebug"));
        }

        [Fact]
        public void LevelsShowsTheBlackScreenAndLoadsTheCurrentLevelAfterARetryAdOnAReturnVisit()
        {
            // current_level is zero-based, so a stored 2 loads Level-03.
            PlayerPrefs.SetInt("current_level", 2);
            Launch();
            Tap("Levels");
            Assert.True(EngineHost.FindActive("BlackScreen") != null);
            Assert.True(SceneLoaded("Level-03"));
            // The first visit shows no retry interstitial. Only coming back with Back and choosing
            // Levels again does.
            Assert.DoesNotContain("interstitial shown at retry", Printed);

            Run(1f);
            Back();
            Run(0.5f);
            Tap("Levels");
            Run(0.5f);
            Assert.Contains("[PSDK] interstitial shown at retry", Printed);
            Assert.True(SceneLoaded("Level-03"));
        }

        [Fact]
        public void EndlessLoadsLevelZero()
        {
            Launch();
            Tap("Endless");
            Assert.True(EngineHost.FindActive("BlackScreen") != null);
            Assert.True(SceneLoaded("Level-00"));
        }

        [Fact]
        public void BackClosesNoInternetThenRateUsThenSettingsAndOnlyThenQuits()
        {
            Launch();
            Tap("Settings");
            // The two popups are switched on directly, so three panels are open at once over
            // Settings.
            MainMenu.Instance.noInternetHUD.SetActive(true);
            MainMenu.Instance.rateusHud.SetActive(true);
            Run(0.1f);
            // Back must close the innermost panel first (no internet, then rate us, then
            // settings), and none of these presses may request quit.
            foreach (var panel in new[] { "NoInternet", "RateUs", "SettingsMenu" })
            {
                Assert.True(EngineHost.FindActive(panel) != null);
                Back();
                Assert.Null(EngineHost.FindActive(panel));
                Assert.False(EngineHost.QuitRequested);
            }
            // Closing the rate-us popup with Back counts as choosing "later".
            Assert.Contains("UIAction=rate-us later", Printed);
            Back();
            Assert.True(EngineHost.QuitRequested);
        }

        // A return visit (after an abandoned endless run) shows the retry ad and counts a fail; the 5th shows the banner.
        [Theory]
        [InlineData(3, false)]
        [InlineData(4, true)]
        public void EachRetryCountsAFailAndTheFifthShowsTheBanner(int fails, bool banner)
        {
            // RunFails holds the stored count before this run. The first Endless visit leaves it
            // unchanged and only the return visit adds one. With 4 stored the count reaches 5 and
            // the banner shows; with 3 it reaches 4 and no banner shows.
            PlayerPrefs.SetInt("RunFails", fails);
            Launch();
            Tap("Endless");
            Run(1f);
            Assert.Equal(fails, PlayerPrefs.GetInt("RunFails"));
            Back();
            Run(0.5f);
            Assert.DoesNotContain("interstitial shown at retry", Printed);
            Assert.DoesNotContain("banner shown", Printed);

            Tap("Endless");
            Run(0.5f);
            Assert.Contains("[PSDK] interstitial shown at retry", Printed);
            Assert.Equal(fails + 1, PlayerPrefs.GetInt("RunFails"));
            Assert.Equal(banner, Printed.Contains("[PSDK] banner shown"));
            Assert.True(SceneLoaded("Level-00"));
        }

        [Fact]
        public void ARunCutOffIsReportedAbandonedOnceAtTheNextLaunch()
        {
            PlayerPrefs.SetInt("current_level", 1);
            Launch();
            Tap("Levels");
            Run(1f);
            // Pausing mid-level, with no Back, leaves the run marked as in progress, so nothing is
            // reported yet.
            EngineHost.Pause();
            Assert.DoesNotContain("missionAbandoned", Printed);

            // Relaunch finds the unfinished run in PlayerPrefs, reports missionAbandoned once with
            // level 2's fields (current_level 1 is zero-based), and clears in_run.
            Relaunch();

            Assert.Contains("[PSDK] event missionAbandoned (targets 4) {isTutorial=False, missionID=2, missionName=2, missionStartedType=new, missionType=levels, segmentName=Start-Segment, segmentNumber=1", Printed);
            Assert.Equal(0, PlayerPrefs.GetInt("in_run"));
        }

        [Fact]
        public void ALevelLeftWithBackIsNotReportedAbandonedAgainAtTheNextLaunch()
        {
            Launch();
            Tap("Levels");
            Run(1f);
            // Back reports the abandonment at once, so the next launch must not report it a second
            // time.
            Back();
            Run(0.5f);
            Assert.Contains("[PSDK] event missionAbandoned", Printed);

            Relaunch();

            Assert.DoesNotContain("missionAbandoned", Printed);
        }
    }
}
