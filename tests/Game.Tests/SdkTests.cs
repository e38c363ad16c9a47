/*
 * Checks the wrapper around the publishing SDK. It covers the events and calls the wrapper logs,
 * the promises its ad and video calls return, and its behaviour before launch, offline and with
 * billing unpaid. Printed collects every "[PSDK]" line, Events parses the fields of one event's
 * lines, and Result reads a promise's value synchronously. Raise and a reflection field swap let
 * tests trigger SDK callbacks and use a location service with no ads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using HyperCasualCore.Runtime.Utilities.PsdkSupport;
using RSG;
using SnakeVsColors.Runtime.Data;
using TabTale.Plugins.PSDK;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Location = HyperCasualCore.Runtime.Utilities.PsdkSupport.PSDKWrapper.PSDKLocation;

namespace Game.Tests
{
    public class SdkTests : GameTest
    {
        private static PSDKWrapper Psdk => PSDKWrapper.Instance;

        // The fields of every "[PSDK] event NAME ... {k=v, ...}" line printed so far.
        private List<Dictionary<string, string>> Events(string name) => Printed.Split('\n')
            .Where(line => line.StartsWith("[PSDK] event " + name + " "))
            .Select(line => line.Substring(line.IndexOf('{') + 1).TrimEnd('\r', '}').Split(", ")
                .Select(pair => pair.Split('=', 2)).ToDictionary(pair => pair[0], pair => pair[1]))
            .ToList();

        /// <summary>
        /// Returns the value only if the promise had already resolved when Then was attached. Null
        /// means still pending, and a rejected promise also gives null.
        /// </summary>
        private static bool? Result(IPromise<bool> promise)
        {
            bool? result = null;
            promise.Then(value => result = value);
            return result;
        }

        // Raises a PsdkEventSystem event as the SDK would.
        private static void Raise(string sdkEvent, params object[] args) =>
            ((Delegate)typeof(PsdkEventSystem).GetField(sdkEvent, BindingFlags.Instance | BindingFlags.NonPublic)
                .GetValue(PsdkEventSystem.Instance)).DynamicInvoke(args);

        /// <summary>
        /// Moves the last offer two days back, past the once-a-day limit, and reloads the end
        /// screen so it can offer again.
        /// </summary>
        private void OfferRateUs()
        {
            TTPlayerPrefs.SetDateTime("RateUsOfferedTime", DateTime.Now.AddDays(-2));
            SceneManager.LoadScene("EndLevel-UI", LoadSceneMode.Single);
            Run(0.1f);
        }

        [Fact]
        public void RateUsButtonsSendTheirEventsAndNeverStopsLaterOffers()
        {
            // Level index 4 is high enough for the offer to appear.
            PlayerPrefs.SetInt(LevelMap.CurrentLevelKey, 4);
            Launch();
            // Each button closes the popup and logs a uiInteraction of type button with its
            // action. Rate also opens the store rating and Never turns offers off, so the final
            // offer is not shown.
            var buttons = new[] { ("Rate", "rate-us button"), ("Later", "rate-us later"), ("Never", "rate-us no thanks") };
            foreach (var (button, action) in buttons)
            {
                OfferRateUs();
                Tap(button);
                Assert.Null(EngineHost.FindActive("RateUs"));
                Assert.Equal("button", Events("uiInteraction").Single(e => e["UIAction"] == action)["UIType"]);
            }
            Assert.Contains("[PSDK] rate-us shown", Printed);
            Assert.Contains("[PSDK] rate-us: never show again", Printed);

            OfferRateUs();
            Assert.Null(EngineHost.FindActive("RateUs"));
        }

        [Fact]
        public void RateUsOfflineSendsTheEventButNoStoreRating()
        {
            PlayerPrefs.SetInt(LevelMap.CurrentLevelKey, 4);
            Launch();
            OfferRateUs();
            // Offline, Rate still logs its button event but the store rating is not shown.
            EngineHost.Reachability = NetworkReachability.NotReachable;
            Tap("Rate");
            Assert.Single(Events("uiInteraction"), e => e["UIAction"] == "rate-us button");
            Assert.DoesNotContain("[PSDK] rate-us shown", Printed);
        }

        [Fact]
        public void LevelRunSendsMissionAndRvEventsWithTheirFields()
        {
            Launch();
            Tap("Levels");
            Run(1f);
            Back();
            Run(1f);
            // Leaving at once with Back reports the abandonment from the start segment.
            Assert.Equal("Start-Segment", Events("missionAbandoned").Single()["segmentName"]);

            Tap("Levels");
            // Ten unsteered seconds end in death. The revive offer logs rvAvailable 1, and both
            // game-time fields read 0.
            Run(10f);
            var failed = Events("missionFailed").Single();
            Assert.Equal("levels", failed["missionType"]);
            Assert.Equal("1", Events("rvImpression").Single()["rvAvailable"]);
            Assert.Equal("0", Events("RV_impression").Single()["game_time"]);
            Assert.Equal("0", Events("ad_show").First()["game_time"]);
            Tap("Watch");
            Tap("Revive");
            Run(0.5f);
            Assert.Equal("revive", Events("rvWatched").Single()["rvType"]);
            // Three missionStarted events: the abandoned start, the second start and the revive.
            Assert.Equal(new[] { "new", "new", "revive" }, Events("missionStarted").Select(e => e["missionStartedType"]));

            Steer(360f);
            Run(20f);
            // Steering after the revive carries the snake to the end segment, where
            // missionCompleted is sent.
            Assert.Equal("End-Segment", Events("missionCompleted").Single()["segmentName"]);
        }

        [Fact]
        public void PublishingSdkCallsReachTheSdk()
        {
            // Five stored fails make the banner show on launch.
            TTPlayerPrefs.SetInt("RunFails", 5);
            // Before the SDK is ready, these do nothing.
            Psdk.RequestShare();
            Psdk.LogEventRun_Complete("1", 0, 0, false, "");
            Launch();
            Assert.Contains("[PSDK] banner shown", Printed);
            var ad = Psdk.ShowInterstitialFail();
            // The fail interstitial resolves only after simulated time passes: null straight away,
            // then true after a second, by which time play time has counted one or two seconds.
            Assert.Null(Result(ad));
            Run(1f);
            Assert.True(Result(ad));
            Assert.InRange(PlayerPrefs.GetInt("CountGameTimeSeconds"), 1, 2);
            var video = Psdk.ShowRV();
            EngineHost.RunFrame();
            Assert.True(Result(video));
            Psdk.HideBanner();
            string failedItem = null;
            // With billing unpaid, PurchaseItem still returns true but the failure event fires
            // with the item name.
            PSDKWrapper.BillingPurchaseFailed += item => failedItem = item;
            Assert.True(Psdk.PurchaseItem("noads"));
            Assert.Equal("noads", failedItem);
            Psdk.RequestSocialConnect();
            Assert.True(Psdk.RequestReportAchivement("first_level"));
            Psdk.RequestUpdateLeaderboard(12);
            Psdk.RequestOpenLeaderboard();
            Psdk.RequestShare();
            Psdk.RequestMoreApps();
            Psdk.AddBreadCrumb("boss");
            // Writing t3-remote.json under GameLevelData feeds LoadObjFromPSDK. Complete JSON
            // overwrites shareSubject on the same object, while a truncated file is ignored and
            // LeaderboardId keeps its value.
            var file = Path.Combine(AppContext.BaseDirectory, "GameLevelData", "t3-remote.json");
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, "{\"shareSubject\": \"Remote subject\"}");
            Assert.Same(Psdk.psdkData, PSDKWrapper.LoadObjFromPSDK(Psdk.psdkData, "t3-remote"));
            Assert.Equal("Remote subject", Psdk.psdkData.shareSubject);
            var leaderboard = Psdk.psdkData.LeaderboardId;
            File.WriteAllText(file, "{\"LeaderboardId\": \"half_read\", \"reviveSegmentThr");
            Assert.Same(Psdk.psdkData, PSDKWrapper.LoadObjFromPSDK(Psdk.psdkData, "t3-remote"));
            File.Delete(file);
            Assert.Equal(leaderboard, Psdk.psdkData.LeaderboardId);
            // Each call above must have left its own log line.
            foreach (var line in new[] { "banner hidden", "rewarded video closed, watched: True", "purchase of noads failed (unpaid)",
                "achievement com.example.game.achievement.first_level: 100%", "leaderboard: {leaderboard_high_score=12}",
                "share \"Can you beat my score?\"", "interstitial shown at moreApps", "breadcrumb boss" })
            {
                Assert.Contains("[PSDK] " + line, Printed);
            }
        }

        [Fact]
        public void ShowLocationResolvesFalseUnlessTheAdClosed()
        {
            // Before launch, ShowLocation resolves false at once. After launch, a shown-failed
            // callback for retry resolves the pending promise false on the next frame without
            // logging an error.
            Assert.False(Result(Psdk.ShowLocation(Location.fail)));
            Launch();
            var failed = Psdk.ShowInterstitialRetry();
            Raise("onShownFailedEvent", "retry", 0L);
            EngineHost.RunFrame();
            Assert.False(Result(failed));
            Assert.DoesNotContain("Error:", Printed);

            // With the location service replaced by NoAdLocations, postLevel resolves false
            // whether or not it reports ready. When ready, the provider logs that it has no
            // source.
            var locations = new NoAdLocations();
            typeof(PSDKWrapper).GetField("locationService", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(Psdk, locations);
            Assert.False(Result(Psdk.ShowInterstitialPostLevel()));
            locations.Ready = true;
            Assert.False(Result(Psdk.ShowInterstitialPostLevel()));
            Assert.Contains("PsdkLocationManagerProvider - no source for location:postLevel", Printed);
        }

        [Fact]
        public void ShowRVResolvesFalseWhenNotReadyOrClosedUnwatched()
        {
            // Before launch, ShowRV resolves false. After launch, the open video takes the Back
            // press and closes unwatched, so both the promise and RVClosedEvent give false.
            Assert.False(Result(Psdk.ShowRV()));
            Launch();
            bool? closed = null;
            PSDKWrapper.RVClosedEvent += watched => closed = watched;
            var video = Psdk.ShowRV();
            Assert.True(Psdk.HandleBackButton());
            Assert.False(Result(video));
            Assert.False(closed);
        }

        [Fact]
        public void UnpaidBillingFailsPurchasesRestoresNothingAndHasNoPrices()
        {
            // Before launch the price string is "Unavailable". After launch, with billing unpaid,
            // it is empty and the local price is 0.
            Assert.Equal("Unavailable", Psdk.GetLocalizedPriceString("noads"));
            Launch();
            string completed = null;
            bool? restored = null;
            var offline = false;
            PSDKWrapper.BillingPurchaseCompleted += item => completed = item;
            PSDKWrapper.NotifyOnBillingPurchaseRestored += result => restored = result;
            PSDKWrapper.NoInternetEvent += () => offline = true;
            Psdk.PurchaseItem("noads");
            Assert.Null(completed);
            Assert.False(Psdk.IsPurchased("noads"));
            // Restore reports the request as made but notifies false.
            Assert.True(Psdk.RequestRestorePurchases());
            Assert.False(restored);
            Assert.Equal("", Psdk.GetLocalizedPriceString("noads"));
            Assert.Equal(0m, Psdk.GetPriceInLocalCurrency("noads"));
            // Offline, the purchase returns false and NoInternetEvent is raised.
            EngineHost.Reachability = NetworkReachability.NotReachable;
            Assert.False(Psdk.PurchaseItem("noads"));
            Assert.True(offline);
        }

        [Fact]
        public void LeaderboardGetsOnlyScoresAboveTheLastReportedOne()
        {
            // Only a score strictly above the last reported 50 is sent: 50 and 40 are dropped,
            // while 60 is sent and stored.
            TTPlayerPrefs.SetInt("LastReportedLeaderboardScore", 50);
            Launch();
            Psdk.RequestUpdateLeaderboard(50);
            Psdk.RequestUpdateLeaderboard(40);
            Assert.DoesNotContain("[PSDK] score", Printed);
            Psdk.RequestUpdateLeaderboard(60);
            Assert.Contains("[PSDK] score 60 on leaderboard_high_score", Printed);
            Assert.Equal(60, PlayerPrefs.GetInt("LastReportedLeaderboardScore"));
        }

        /// <summary>
        /// Score cases: 10 stays 10, 57 becomes 50, 4321 becomes 4300, 54321 becomes 54000, 100000
        /// stays and 100001 becomes "100001+". Bounces of 299 stay, and 300 become "300+". The
        /// score text also fills new_score_record.
        /// </summary>
        [Theory]
        [InlineData(10, 299, "10", "299")]
        [InlineData(57, 300, "50", "300+")]
        [InlineData(4321, 0, "4300", "0")]
        [InlineData(54321, 0, "54000", "0")]
        [InlineData(100000, 0, "100000", "0")]
        [InlineData(100001, 0, "100001+", "0")]
        public void PlayedEventBucketsScoreAndBounces(int score, int bounces, string scoreText, string bouncesText)
        {
            Launch();
            // With these arguments the event is logged as run_failed.
            Psdk.LogEventPlayed(false, bounces, 0, score, true, 0, false, false, false);
            var played = Events("run_failed").Single();
            Assert.Equal(scoreText, played["score"]);
            Assert.Equal(scoreText, played["new_score_record"]);
            Assert.Equal(bouncesText, played["num_of_bounces"]);
        }

        [Fact]
        public void PlayTimeStopsAtTheCapAndIsReportedAsThreeHundredPlus()
        {
            // Starting 2 seconds below 18000, three seconds of play stop the counter at 18000, and
            // ad_show then reports game_time as "300+".
            PlayerPrefs.SetInt("CountGameTimeSeconds", 17998);
            Launch();
            Run(3f);
            Assert.Equal(18000, PlayerPrefs.GetInt("CountGameTimeSeconds"));
            Psdk.LogEventAdShow();
            Assert.Equal("300+", Events("ad_show").Single()["game_time"]);
        }

        /// <summary>
        /// A location service with no ads: readiness is whatever the test sets, and Show returns 0
        /// without showing anything.
        /// </summary>
        private class NoAdLocations : IPsdkLocationManagerService
        {
            public bool Ready;
            public void ReportLocation(string location) { }
            public bool IsLocationReady(string location) => Ready;
            public long Show(string location) => 0;
            public bool IsViewVisible() => false;
        }
    }
}
