// Stand-in for the publishing SDK (ads, analytics, billing, social): headless, prints what it does; billing answers unpaid.
// This file: the manager, the event system, the service interfaces and their value types.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace TabTale.Plugins.PSDK
{
    public enum AppLifeCycleResumeState
    {
        ALCRS_NEW_SESSION,
        ALCRS_RESTART_APP
    }

    public enum BillerErrors
    {
        NO_ERROR
    }

    public enum PurchaseIAPResultCode
    {
        Success,
        Failed
    }

    public class InAppPurchasableItem
    {
        public string id;
    }

    public class PurchaseIAPResult
    {
        public PurchaseIAPResultCode result;
        public InAppPurchasableItem purchasedItem;
    }

    public interface IPsdkService
    {
        void psdkStartedEvent();
    }

    public interface IPsdkAppsFlyer
    {
        void ReportPurchase(string price, string currency);
        IPsdkAppsFlyer GetImplementation();
    }

    public interface IPsdkAppLifeCycleManager
    {
        bool OnBackPressed();
    }

    public interface IPsdkLocationManagerService
    {
        void ReportLocation(string location);
        bool IsLocationReady(string location);
        long Show(string location);
        bool IsViewVisible();
    }

    public interface IPsdkRewardedAds
    {
        bool IsAdReady();
        void ShowAd();
    }

    public interface IPsdkBanners
    {
        bool Show();
        void Hide();
    }

    public interface IPsdkBilling
    {
        void InitBilling();
        bool IsPurchased(string itemId);
        void PurchaseItem(string itemId);
        void RestorePurchases();
        bool IsRestoreInProgress();
        bool IsPurchaseInProgress();
        void ClearTransactions();
        bool IsConsumable(string itemId);
        bool IsNoAdsItem(string itemId);
        string GetLocalizedPriceString(string itemId);
        string GetISOCurrencySymbol(string itemId);
        decimal GetPriceInLocalCurrency(string itemId);
    }

    public interface IPsdkSocial
    {
        void Init();
        bool IsAuthenticated();
        void Authenticate();
        void SignOut();
        void SetPlayerScore(string leaderboardId, long score);
        void ShowLeaderboard();
        void ReportProgress(string achievementId, double progress);
        void ShowAchievements();
    }

    public interface IPsdkAnalytics
    {
        void LogEvent(string eventName, IDictionary<string, string> eventParams, bool timed = false);
        void EndLogEvent(string eventName, IDictionary<string, string> eventParams);
        void LogEvent(long targets, string eventName, IDictionary<string, object> eventParams);
    }

    public interface IPsdkRateUs
    {
        bool LargeSatisfactionPointReached();
        void NeverShow();
        void Show();
    }

    public interface IPsdkShare
    {
        void ShareWithImage(string subject, string body, string url, string header);
    }

    public interface IPsdkCrashTool
    {
        void AddBreadCrumb(string breadCrumb);
    }

    public interface IPsdkGameLevelData
    {
        string GetDataFileContent(string path, string extension);
    }

    public static class PsdkUtils
    {
        public static void NativeLog(string message)
        {
            Console.WriteLine(message);
        }

        internal static void Print(string line)
        {
            Console.WriteLine("[PSDK] " + line);
        }

        internal static string Join<T>(IEnumerable<KeyValuePair<string, T>> values)
        {
            return "{" + string.Join(", ", values.Select(pair => pair.Key + "=" + Convert.ToString(pair.Value, CultureInfo.InvariantCulture))) + "}";
        }
    }

    public class PSDKMgr
    {
        public static PSDKMgr Instance { get; } = new PSDKMgr();

        private PsdkAds ads;
        private PsdkBilling billing;
        private PsdkSocial social;
        private PsdkReporting reporting;

        // Starts the SDK with fresh services; on the next frame it reports the app start, then ready.
        public void Setup(string config, string language)
        {
            // Both config and language are ignored in this stub, while the real manager reads its
            // service settings from the config.
            PsdkUtils.Print("setup");
            ads = new PsdkAds();
            billing = new PsdkBilling();
            social = new PsdkSocial();
            reporting = new PsdkReporting();
            PsdkEventSystem.Instance.StartCoroutine(StartNextFrame());
        }

        private IEnumerator StartNextFrame()
        {
            yield return null;
            PsdkUtils.Print("app started, ready");
            PsdkEventSystem.Instance.RaiseResume(AppLifeCycleResumeState.ALCRS_RESTART_APP);
            PsdkEventSystem.Instance.RaiseReady();
        }

        public void AppIsReady()
        {
            PsdkUtils.Print("app is ready");
        }

        public IPsdkAppLifeCycleManager GetAppLifecycleManager() => ads;
        public IPsdkLocationManagerService GetLocationManagerService() => ads;
        public IPsdkRewardedAds GetRewardedAdsService() => ads;
        public IPsdkBanners GetBannersService() => ads;
        public IPsdkBilling GetBilling() => billing;
        public IPsdkSocial GetSocial() => social;
        public IPsdkAnalytics GetAnalyticsService() => reporting;
        public IPsdkRateUs GetRateUs() => reporting;
        public IPsdkShare GetShare() => reporting;
        public IPsdkCrashTool GetCrashMonitoringToolService() => reporting;
        public IPsdkGameLevelData GetGameLevelDataService() => reporting;
    }

    public class PsdkEventSystem : MonoBehaviour
    {
        private static PsdkEventSystem instance;

        public static PsdkEventSystem Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<PsdkEventSystem>();
                }
                if (instance == null)
                {
                    GameObject go = new GameObject("PsdkEventSystem");
                    go.hideFlags = HideFlags.HideInHierarchy;
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<PsdkEventSystem>();
                }
                return instance;
            }
        }

#pragma warning disable CS0067
        public event Action<string, long> onLocationLoadedEvent;
        public event Action<string, long> onShownFailedEvent;
#pragma warning restore CS0067
        public event Action onPsdkReady;
        public event Action<AppLifeCycleResumeState> onResumeEvent;
        public event Action<string, long> onShownEvent;
        public event Action<string, long> onClosedEvent;
        public event Action<bool> pauseGameMusicEvent;
        public event Action<bool> onRewardedAdDidClosedWithResultEvent;
        public event Action<PurchaseIAPResult> onBillingPurchased;
        public event Action<bool> onBillingPurchaseRestored;
        public event Action<BillerErrors> onBillingInit;
        public event Action<bool> onSocialAuthenticate;
        public event Action onSocialSignOut;

        internal void RaiseReady() => onPsdkReady?.Invoke();
        internal void RaiseResume(AppLifeCycleResumeState state) => onResumeEvent?.Invoke(state);
        internal void RaiseShown(string location) => onShownEvent?.Invoke(location, 0);
        internal void RaiseClosed(string location) => onClosedEvent?.Invoke(location, 0);
        internal void RaisePauseMusic(bool pause) => pauseGameMusicEvent?.Invoke(pause);
        internal void RaiseRewardedClosed(bool result) => onRewardedAdDidClosedWithResultEvent?.Invoke(result);
        internal void RaisePurchased(PurchaseIAPResult result) => onBillingPurchased?.Invoke(result);
        internal void RaiseRestored(bool result) => onBillingPurchaseRestored?.Invoke(result);
        internal void RaiseBillingInit(BillerErrors errors) => onBillingInit?.Invoke(errors);
        internal void RaiseAuthenticate(bool result) => onSocialAuthenticate?.Invoke(result);
        internal void RaiseSignOut() => onSocialSignOut?.Invoke();
    }
}
