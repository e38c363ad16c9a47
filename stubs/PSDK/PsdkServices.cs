// Stand-in for the publishing SDK (ads, analytics, billing, social): headless, prints what it does; billing answers unpaid.
// This file: the services that PSDKMgr hands out.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace TabTale.Plugins.PSDK
{
    // Interstitials, rewarded video and banners; an ad closes on the next frame, and one shown over it takes its place.
    internal class PsdkAds : IPsdkLocationManagerService, IPsdkRewardedAds, IPsdkBanners, IPsdkAppLifeCycleManager
    {
        private long lastDelivery;
        private long showing;
        private string showingLocation;

        // Nothing to load here: every location is ready when reported.
        public void ReportLocation(string location)
        {
        }

        public bool IsLocationReady(string location) => true;

        public long Show(string location) => Open(location);

        public bool IsViewVisible() => showing != 0;

        public bool IsAdReady() => true;

        public void ShowAd() => Open(null);

        public bool Show()
        {
            PsdkUtils.Print("banner shown");
            return true;
        }

        public void Hide()
        {
            PsdkUtils.Print("banner hidden");
        }

        public bool OnBackPressed()
        {
            if (showing == 0)
            {
                return false;
            }
            PsdkUtils.Print("back pressed: ad closed");
            Close(false);
            return true;
        }

        // A null location is the rewarded video.
        private long Open(string location)
        {
            showing = ++lastDelivery;
            showingLocation = location;
            PsdkUtils.Print(location == null ? "rewarded video shown" : "interstitial shown at " + location);
            PsdkEventSystem events = PsdkEventSystem.Instance;
            events.RaisePauseMusic(true);
            if (location != null)
            {
                events.RaiseShown(location);
            }
            events.StartCoroutine(CloseNextFrame(showing));
            return showing;
        }

        private IEnumerator CloseNextFrame(long delivery)
        {
            yield return null;
            if (showing == delivery)
            {
                Close(true);
            }
        }

        private void Close(bool watched)
        {
            string location = showingLocation;
            showing = 0;
            PsdkEventSystem events = PsdkEventSystem.Instance;
            events.RaisePauseMusic(false);
            if (location == null)
            {
                PsdkUtils.Print("rewarded video closed, watched: " + watched);
                events.RaiseRewardedClosed(watched);
            }
            else
            {
                PsdkUtils.Print("interstitial closed at " + location);
                events.RaiseClosed(location);
            }
        }
    }

    // Unpaid: nothing is owned, every purchase fails, restoring finds nothing, no prices.
    internal class PsdkBilling : IPsdkBilling
    {
        public void InitBilling()
        {
            PsdkUtils.Print("billing started (unpaid)");
            PsdkEventSystem.Instance.RaiseBillingInit(BillerErrors.NO_ERROR);
        }

        public bool IsPurchased(string itemId) => false;

        public void PurchaseItem(string itemId)
        {
            PsdkUtils.Print("purchase of " + itemId + " failed (unpaid)");
            // The failure event fires before PurchaseItem returns in this stub, whereas a real
            // store purchase reports its result later, after the store's own dialog.
            PurchaseIAPResult result = new PurchaseIAPResult { result = PurchaseIAPResultCode.Failed, purchasedItem = new InAppPurchasableItem { id = itemId } };
            PsdkEventSystem.Instance.RaisePurchased(result);
        }

        public void RestorePurchases()
        {
            PsdkUtils.Print("restore purchases: nothing to restore");
            PsdkEventSystem.Instance.RaiseRestored(false);
        }

        public bool IsRestoreInProgress() => false;

        public bool IsPurchaseInProgress() => false;

        public void ClearTransactions()
        {
            PsdkUtils.Print("transactions cleared");
        }

        public bool IsConsumable(string itemId) => false;

        public bool IsNoAdsItem(string itemId) => false;

        public string GetLocalizedPriceString(string itemId) => "";

        public string GetISOCurrencySymbol(string itemId) => "";

        public decimal GetPriceInLocalCurrency(string itemId) => 0;
    }

    internal class PsdkSocial : IPsdkSocial
    {
        private bool authenticated;
        private readonly Dictionary<string, long> bestScores = new Dictionary<string, long>();
        private readonly Dictionary<string, double> progress = new Dictionary<string, double>();

        public void Init()
        {
            PsdkUtils.Print("social started, not signed in");
        }

        public bool IsAuthenticated() => authenticated;

        public void Authenticate()
        {
            // Sign-in succeeds at once and raises its event before returning here, whereas a real
            // platform sign-in reports its result later.
            authenticated = true;
            PsdkUtils.Print("social: local player signed in");
            PsdkEventSystem.Instance.RaiseAuthenticate(true);
        }

        public void SignOut()
        {
            authenticated = false;
            PsdkUtils.Print("social: signed out");
            PsdkEventSystem.Instance.RaiseSignOut();
        }

        public void SetPlayerScore(string leaderboardId, long score)
        {
            if (!bestScores.TryGetValue(leaderboardId, out long best) || score > best)
            {
                bestScores[leaderboardId] = score;
            }
            PsdkUtils.Print("score " + score + " on " + leaderboardId + ", best " + bestScores[leaderboardId]);
        }

        public void ShowLeaderboard()
        {
            PsdkUtils.Print("leaderboard: " + PsdkUtils.Join(bestScores));
        }

        public void ReportProgress(string achievementId, double progress)
        {
            this.progress[achievementId] = progress;
            PsdkUtils.Print("achievement " + achievementId + ": " + progress.ToString(CultureInfo.InvariantCulture) + "%");
        }

        public void ShowAchievements()
        {
            PsdkUtils.Print("achievements: " + PsdkUtils.Join(progress));
        }
    }

    // Analytics, rate-us, share, crash breadcrumbs and the game-level data files (folder GameLevelData beside the program).
    internal class PsdkReporting : IPsdkAnalytics, IPsdkRateUs, IPsdkShare, IPsdkCrashTool, IPsdkGameLevelData
    {
        private const string RateUsNeverShowKey = "PsdkRateUsNeverShow";

        public void LogEvent(string eventName, IDictionary<string, string> eventParams, bool timed)
        {
            PsdkUtils.Print("event " + eventName + (timed ? " (timed)" : "") + " " + PsdkUtils.Join(eventParams));
        }

        public void EndLogEvent(string eventName, IDictionary<string, string> eventParams)
        {
            PsdkUtils.Print("event " + eventName + " ended " + PsdkUtils.Join(eventParams));
        }

        public void LogEvent(long targets, string eventName, IDictionary<string, object> eventParams)
        {
            PsdkUtils.Print("event " + eventName + " (targets " + targets + ") " + PsdkUtils.Join(eventParams));
        }

        public bool LargeSatisfactionPointReached()
        {
            bool offer = PlayerPrefs.GetInt(RateUsNeverShowKey, 0) == 0;
            PsdkUtils.Print("rate-us satisfaction point, offer: " + offer);
            return offer;
        }

        public void NeverShow()
        {
            PlayerPrefs.SetInt(RateUsNeverShowKey, 1);
            PlayerPrefs.Save();
            PsdkUtils.Print("rate-us: never show again");
        }

        public void Show()
        {
            PsdkUtils.Print("rate-us shown");
        }

        public void ShareWithImage(string subject, string body, string url, string header)
        {
            PsdkUtils.Print("share \"" + subject + "\": " + body + " " + url);
        }

        public void AddBreadCrumb(string breadCrumb)
        {
            PsdkUtils.Print("breadcrumb " + breadCrumb);
        }

        public string GetDataFileContent(string path, string extension)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "GameLevelData", path + "." + extension);
            return File.Exists(file) ? File.ReadAllText(file) : null;
        }
    }
}
