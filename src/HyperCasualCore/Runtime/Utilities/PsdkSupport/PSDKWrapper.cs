/*
 * Wraps the PSDK services in one Unity singleton that the game calls for interstitial locations,
 * rewarded videos, banners, analytics, social features, sharing, rate-us and billing. Awake
 * subscribes to PSDK and scene events, loads a cloned PsdkData and starts a play-time counter that
 * is saved between runs. InitializePSDKCore then sets up the manager, and OnPsdkReady caches the
 * services, starts social login and billing, shows the banner and may show the session-start
 * location. Ad requests return RSG promises kept in fields and resolved later by the PSDK close,
 * fail or rewarded-result callbacks, while results reach the game through static events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using HyperCasualCore.Runtime.Utilities;
using RSG;
using SnakeVsColors.Runtime.Components.InterfaceComponents;
using SnakeVsColors.Runtime.Utilities.GameUtilities;
using TabTale.Plugins.PSDK;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace HyperCasualCore.Runtime.Utilities.PsdkSupport
{
    public class PSDKWrapper : Singleton<PSDKWrapper>
    {
        /// <summary>
        /// Each member's ToString() is the location string sent to the location service and
        /// compared in AttemptSessionStartOnLoad, so renaming a member changes what is requested.
        /// </summary>
        public enum PSDKLocation
        {
            sceneTransitions = 0,

            sessionStart,

            moreApps,

            moreAppsInThisSeries,

            backToMainMenu,

            replayLevel,

            preLevel,

            postLevel,

            fail,

            retry,
        }

        #region Game time

        /// <summary>
        /// Seconds of play counted so far. Awake restores it from PlayerPrefs and CountGameTimeCoro
        /// saves it again every second; it feeds the game_time analytics value.
        /// </summary>
        private int gameTimeSeconds;
        private int gameTimeMaxSeconds;
        /// <summary>
        /// Cleared once the cap is reached, which ends the coroutine loop. It starts true, so
        /// counting is on unless the stored total already meets the cap.
        /// </summary>
        private bool countGameTime = true;
        /// <summary>
        /// Cap in minutes; Awake turns it into seconds, 300 * 60 = 18000.
        /// </summary>
        private int gameTimeMaxMinutes = 300;

        #endregion
        
        #region Services

        public IPsdkAnalytics analyticsService;
        public PsdkEventSystem psdkEvents => PsdkEventSystem.Instance;
        /// <summary>
        /// Static so the static LoadObjFromPSDK can use it. Only that method fills it, and
        /// OnPsdkReady resets it to null so the next load asks the manager again.
        /// </summary>
        private static IPsdkGameLevelData remoteGldService = null;

        #endregion

        #region Socail

        /// <summary>
        /// Starts true and is replaced by the saved NeedAutoRestorePurcahse value the first time
        /// OnPsdkReady checks it.
        /// </summary>
        private bool needAutoRestorePurcahse = true;
        #endregion

        public PSDKMgr psdkMgr;
        private IPsdkBanners bannerService;

        private IPsdkRewardedAds rewardedAdsService;
        private IPsdkBilling billingService;
        private IPsdkSocial socialService;
        private IPsdkLocationManagerService locationService;
        private IPsdkShare shareService;
        private IPsdkRateUs rateUsService;
        public PsdkData psdkData;
        public IPsdkCrashTool crashTools;

        /// <summary>
        /// Set only in OnPsdkReady and never cleared here; most service calls check it before
        /// touching a service.
        /// </summary>
        public static bool IsPsdkReady { get; private set; }

        public static bool IsBillingReady { get; private set; }
        /// <summary>
        /// Promise of the most recent ShowLocation call. PsdkEvents_onClosedEvent resolves it true
        /// and PsdkEvents_onLocationFailedEvent resolves it false, but only while it is still
        /// pending. OnPsdkReady also checks it so a session-start location is not shown over one
        /// already in progress.
        /// </summary>
        private Promise<bool> _showLocationPromise;
        /// <summary>
        /// Promise of the latest ShowRV call, settled by HandleRvResult when the rewarded ad
        /// closes.
        /// </summary>
        private Promise<bool> _showRVPromise;

        /// <summary>
        /// Highest score already sent to the leaderboard. It is saved so that
        /// RequestUpdateLeaderboard skips scores that are not higher, across app runs.
        /// </summary>
        private int lastReportedLeaderboardScore;

        public NetworkCheck networkCheck;
        
        /// <summary>
        /// These flags gate TellPsdkAppIsReady. The resume flag is raised on each PSDK resume and
        /// cleared after psdkMgr.AppIsReady is called, so that call happens at most once per
        /// resume. The scene flag lets only the first scene load trigger the call.
        /// </summary>
        private bool appIsReadyFlag_psdkResumed = false;
        private bool appIsReadyFlag_sceneLoaded = false;
        /// <summary>
        /// Guards InitializePSDKCore so the manager is set up only once.
        /// </summary>
        private bool psdkInitialied = false;

        /// <summary>
        /// True only after LoadObjFromPSDK has obtained the game level data service since the last
        /// OnPsdkReady.
        /// </summary>
        public static bool IsRemoteGldReady()
        {
            return remoteGldService != null;
        }
        
        #region Initilization

        /// <summary>
        /// Listeners are added right after the base Awake and before any PSDK setup, so ready and
        /// resume callbacks raised later are not missed. Instantiate gives a runtime copy of the
        /// loaded PsdkData, so SetUrls and later changes act on the clone, not the asset.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            AddListeners();
            
            psdkData = Instantiate(LoadResource.Perform<PsdkData>("Data/PsdkData"));
            psdkData.SetUrls();
            // This component answers the connection checks in the leaderboard, rate-us,
            // achievement, restore and purchase requests.
            networkCheck = gameObject.AddComponent<NetworkCheck>();
            
            lastReportedLeaderboardScore = TTPlayerPrefs.GetInt("LastReportedLeaderboardScore", 0);

          
            // Counting resumes from the saved total. For example, a stored 17990 seconds is under
            // the 18000 cap, so the coroutine runs ten more seconds and then stops. A stored value
            // of 18000 or more turns counting off at once.
            if (countGameTime)
            {
                gameTimeMaxSeconds = 60 * gameTimeMaxMinutes;
                gameTimeSeconds = PlayerPrefs.GetInt("CountGameTimeSeconds", 0);

                if (gameTimeSeconds < gameTimeMaxSeconds)
                {
                    StartCoroutine(CountGameTimeCoro());
                }
                else
                {
                    countGameTime = false;
                }
            }
        }

        /// <summary>
        /// Ticks once per second of scaled game time, because it uses WaitForSeconds. Each tick
        /// adds one second and saves the total, and the loop exits once the cap is reached.
        /// </summary>
        private IEnumerator CountGameTimeCoro()
        {
            while (countGameTime)
            {
                yield return new WaitForSeconds(1f);
                gameTimeSeconds++;

                PlayerPrefs.SetInt("CountGameTimeSeconds", gameTimeSeconds);

                if (gameTimeSeconds >= gameTimeMaxSeconds)
                {
                    countGameTime = false;
                }
            }
        }

        /// <summary>
        /// Hooks every PSDK callback this wrapper depends on for readiness, resume, location,
        /// rewarded-ad, billing and social results.
        /// </summary>
        private void AddListeners()
        {
            SceneManager.sceneLoaded += OnSceneLoaded;

            psdkEvents.onPsdkReady += OnPsdkReady;
            psdkEvents.onResumeEvent += OnPsdkResumed;

            psdkEvents.onLocationLoadedEvent += PsdkEvents_onLocationLoadedEvent;
            psdkEvents.onClosedEvent += PsdkEvents_onClosedEvent;
            // Shown events are only logged; location promises are settled by the close and fail
            // handlers.
            psdkEvents.onShownEvent += (location, attr) => { Debug.Log("On Location Shown: " + location); };
            psdkEvents.onShownFailedEvent += PsdkEvents_onLocationFailedEvent;
            psdkEvents.pauseGameMusicEvent += PsdkEvents_pauseGameMusicEvent;
            psdkEvents.onRewardedAdDidClosedWithResultEvent += PsdkEvents_onRewardedAdDidClosedWithResultEvent;

            psdkEvents.onBillingPurchased += PsdkEvents_BillingPurchaseComplete;
            // Two handlers are attached to the restore event. The first hides the banner when
            // no-ads is owned and raises the static NotifyOnBillingPurchaseRestored event.
            psdkEvents.onBillingPurchaseRestored += PsdkEvents_BillingPurchaseRestored;
            psdkEvents.onBillingPurchaseRestored += PsdkEvents_NotifyOnBillingPurchaseRestored;
            psdkEvents.onBillingInit += PsdkEvents_BillingInit;
            psdkEvents.onSocialAuthenticate += PsdkEvents_OnSocialAuthenticate;
            psdkEvents.onSocialSignOut += PsdkEvents_OnSocialSignOut;
        }

        /// <summary>
        /// Returns false when there is no manager or no lifecycle manager; otherwise returns
        /// whatever OnBackPressed reports.
        /// </summary>
        public bool HandleBackButton()
        {
            if (psdkMgr == null)
            {
                return false;
            }

            IPsdkAppLifeCycleManager appMgr = psdkMgr.GetAppLifecycleManager();
            if (appMgr != null)
            {
                return appMgr.OnBackPressed();
            }

            return false;
        }

        /// <summary>
        /// Forwards the rewarded-ad result into HandleRvResult, which settles the RV promise and
        /// raises RVClosedEvent.
        /// </summary>
        private void PsdkEvents_onRewardedAdDidClosedWithResultEvent(bool rvResult)
        {
            HandleRvResult(rvResult);
        }

        void RemoveListeners()
        {
            SceneManager.sceneLoaded -= OnSceneLoaded;

            // The truth test skips unsubscribing when the event system instance is missing or
            // already destroyed, as can happen while objects are torn down.
            if (psdkEvents)
            {
                psdkEvents.onPsdkReady -= OnPsdkReady;
                psdkEvents.onResumeEvent -= OnPsdkResumed;
                psdkEvents.onLocationLoadedEvent -= PsdkEvents_onLocationLoadedEvent;
                psdkEvents.onClosedEvent -= PsdkEvents_onClosedEvent;
                psdkEvents.onShownFailedEvent -= PsdkEvents_onLocationFailedEvent;
                psdkEvents.pauseGameMusicEvent -= PsdkEvents_pauseGameMusicEvent;
                psdkEvents.onRewardedAdDidClosedWithResultEvent -= PsdkEvents_onRewardedAdDidClosedWithResultEvent;
                psdkEvents.onBillingPurchaseRestored -= PsdkEvents_BillingPurchaseRestored;
                psdkEvents.onBillingPurchased -= PsdkEvents_BillingPurchaseComplete;
                psdkEvents.onBillingPurchaseRestored -= PsdkEvents_NotifyOnBillingPurchaseRestored;
                psdkEvents.onBillingInit -= PsdkEvents_BillingInit;
                psdkEvents.onSocialAuthenticate -= PsdkEvents_OnSocialAuthenticate;
                psdkEvents.onSocialSignOut -= PsdkEvents_OnSocialSignOut;
            }
        }

        protected override void OnDestroy()
        {
            //remove listeners
            RemoveListeners();

            //go on with destroy
            base.OnDestroy();
        }
        
        /// <summary>
        /// Only the first call stores PSDKMgr.Instance, runs Setup and returns true; later calls
        /// return false without touching the manager. psdkMgr stays unset until this runs, and
        /// methods such as ShowBanner and TellPsdkAppIsReady call through it.
        /// </summary>
        public bool InitializePSDKCore()
        {
            if (psdkInitialied)
            {
                return false;
            }
            psdkInitialied = true;

            PsdkUtils.NativeLog("PSDKWrapper InitializePSDKCore");
            psdkMgr = PSDKMgr.Instance;
            psdkMgr.Setup(null, null);
            PsdkUtils.NativeLog("PsdkWrapper InitializePSDKCore complete");
            return true;
        }
        #endregion

        #region PSDK delegates

        /// <summary>
        /// Runs when the PSDK reports ready. It marks the SDK ready, caches every service, starts
        /// social login and billing, may restore purchases once, shows the banner and raises
        /// PSDKReadyEvent. Last, it handles a session start requested by an earlier resume.
        /// </summary>
        void OnPsdkReady()
        {
            IsPsdkReady = true;
            PsdkUtils.NativeLog("PSDKWrapper OnPsdkReady");
            //Services
            analyticsService = PSDKMgr.Instance.GetAnalyticsService();
            bannerService = psdkMgr.GetBannersService();
            locationService = psdkMgr.GetLocationManagerService();
            rewardedAdsService = psdkMgr.GetRewardedAdsService();
            shareService = psdkMgr.GetShare();
            rateUsService = psdkMgr.GetRateUs();
            socialService = psdkMgr.GetSocial();
            billingService = psdkMgr.GetBilling();
            // Clearing the cached game level data service makes the next LoadObjFromPSDK fetch it
            // again from the manager.
            remoteGldService = null;
            crashTools = psdkMgr.GetCrashMonitoringToolService();
            if (socialService != null)
            {
                PsdkUtils.NativeLog("PsdkWrapper Social Service about to login");
                socialService.Init();
                PsdkUtils.NativeLog("PsdkWrapper Social Service after login");
            }
            else
            {
                PsdkUtils.NativeLog("PsdkWrapper Social Service is null => no login");
            }
            if (billingService != null)
            {
                PsdkUtils.NativeLog("PSDK Wrapper::Initializing Billing");
                billingService.InitBilling();
                // The automatic restore runs only when psdkData.IsGP is false and the saved flag
                // is still true. The flag is saved as false before the request, so the restore
                // happens at most once while that saved value persists. If RequestRestorePurchases
                // finds no connection, it returns false silently and this path does not try again.
                if (psdkData.IsGP == false)
                {
                    if(needAutoRestorePurcahse)
                    {
                        needAutoRestorePurcahse = TTPlayerPrefs.GetBool("NeedAutoRestorePurcahse", true);
                    }
                    if(needAutoRestorePurcahse)
                    {
                        Debug.Log("GP - auto attempt to restore purchases on first run");
                        needAutoRestorePurcahse = false;
                        TTPlayerPrefs.SetBool("NeedAutoRestorePurcahse", false);
                        RequestRestorePurchases(false);
                    }
                }
            }

            //Display ways
            ShowBanner();


            //notify game
            PSDKReadyEvent();

            // A restart or new-session resume sets sessionStartRequiredAfterResume. The
            // session-start location is shown now if it is ready and no other location promise is
            // pending. If it is not yet loaded, sessionStartEventPending lets
            // AttemptSessionStartOnLoad show it later. If a location is pending, the request is
            // dropped and both flags stay cleared.
            if (sessionStartRequiredAfterResume)
            {
                sessionStartRequiredAfterResume = false;
                sessionStartEventPending = false;
                if (_showLocationPromise == null || _showLocationPromise.CurState != PromiseState.Pending)
                {
                    if (IsLocationReady(PSDKLocation.sessionStart))
                    {
                        ShowLocation(PSDKLocation.sessionStart, false);
                    }
                    else
                    {
                        Debug.Log("PSDKWrapper OnPsdkReady set sessionStartEventPending=true");
                        sessionStartEventPending = true;
                    }
                }
                else
                {
                    Debug.Log("PSDKWRapper OnPsdkReady - Prevented show session start because  _showLocationPromise.CurState == Pending");
                }
            }
        }

        /// <summary>
        /// True until the first restart or new-session resume is handled, which separates the
        /// launch resume from later returns from background.
        /// </summary>
        private bool firstPsdkResumed = true; 
        /// <summary>
        /// The first restart tells the PSDK the app is ready, and later restarts raise
        /// ReturnFromBackgroundRestartApp. The first new session only clears firstPsdkResumed, so
        /// the resume flag stays raised until the next TellPsdkAppIsReady call, such as the one
        /// from the first scene load. Later new sessions raise ReturnFromBackgroundNewSession. Any
        /// other state goes straight to TellPsdkAppIsReady. Both restart and new-session states
        /// request a session start for OnPsdkReady.
        /// </summary>
        public void OnPsdkResumed(AppLifeCycleResumeState rs)
        {
            NativeLog("PSDKWrapper OnPsdkResumed state=" + rs.ToString());
            appIsReadyFlag_psdkResumed = true;
            if (rs == AppLifeCycleResumeState.ALCRS_RESTART_APP)
            {
                NativeLog("OnPsdkResumed.AppRestart");
                sessionStartRequiredAfterResume = true;

                if (firstPsdkResumed == true)
                {
                    firstPsdkResumed = false;
                    TellPsdkAppIsReady();
                }
                else
                {
                    ReturnFromBackgroundRestartApp();
                }
            }
            else if (rs == AppLifeCycleResumeState.ALCRS_NEW_SESSION)
            {
                NativeLog("OnPsdkResumed.NewSession");
                sessionStartRequiredAfterResume = true;

                if (firstPsdkResumed == true)
                {
                    firstPsdkResumed = false;
                }
                else
                {
                    ReturnFromBackgroundNewSession();
                }
            }
            else
            {
                NativeLog("OnPsdkResumed."+rs);
                TellPsdkAppIsReady();
            }
        }

        /// <summary>
        /// Only the first scene load reports readiness. The flag is never cleared, so later loads
        /// return at once.
        /// </summary>
        private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            if (appIsReadyFlag_sceneLoaded == true)
            {
                return;
            }
            NativeLog("PsdkWrapper OnSceneLoaded");
            appIsReadyFlag_sceneLoaded = true;
            TellPsdkAppIsReady();
        }

        /// <summary>
        /// Calls psdkMgr.AppIsReady only if a resume has happened since the last call. The
        /// scene-load flag is logged but not checked, so a call from OnSceneLoaded before any
        /// resume does nothing. The optional NetworkCheck is adopted only when the existing
        /// reference is null; Awake already adds one.
        /// </summary>
        public void TellPsdkAppIsReady(NetworkCheck newNetworkCheck = null)
        {
            NativeLog("PsdkWrapper TellPsdkAppIsReady appIsReadyFlag_psdkResumed=" + appIsReadyFlag_psdkResumed + " appIsReadyFlag_sceneLoaded=" + appIsReadyFlag_sceneLoaded);
            if (appIsReadyFlag_psdkResumed)
            {
                psdkMgr.AppIsReady();
                appIsReadyFlag_psdkResumed = false;
            }

            if (networkCheck == null) 
            {
                networkCheck = newNetworkCheck;
            }
        }

        /// <summary>
        /// Breadcrumbs are dropped until OnPsdkReady provides the crash tool service.
        /// </summary>
        public void AddBreadCrumb(string breadCrumb)
        {
            if (crashTools != null)
            {
                crashTools.AddBreadCrumb(breadCrumb);
            }
        }

        public static void NativeLog(string msg)
        {
            PsdkUtils.NativeLog(msg);
        }

        /// <summary>
        /// Tries to show the banner again, then settles a still-pending location promise with
        /// false. A promise already resolved, for example by ShowLocation's own early checks, is
        /// left alone.
        /// </summary>
        private void PsdkEvents_onLocationFailedEvent(string location, long attr)
        {
            ShowBanner();

            if (_showLocationPromise == null) {
                NativeLog("PsdkEvents_onLocationFailedEvent _showLocationPromise=null");
            } else {
                NativeLog("PsdkEvents_onLocationFailedEvent _showLocationPromise.CurState=" + _showLocationPromise.CurState);
            }

            if (_showLocationPromise == null || _showLocationPromise.CurState != PromiseState.Pending) return;
            _showLocationPromise.Resolve(false);
        }

        /// <summary>
        /// Load events drive the deferred session start; AttemptSessionStartOnLoad ignores every
        /// other location name.
        /// </summary>
        private void PsdkEvents_onLocationLoadedEvent(string location, long attributes)
        {            
            Debug.Log("PSDKWrapper onLocationLoadedEvent="+location+" sessionStartEventPending="+sessionStartEventPending);
            AttemptSessionStartOnLoad(location);
        }        

        /// <summary>
        /// Set by restart or new-session resumes and consumed in OnPsdkReady;
        /// sessionStartEventPending marks a session start that waits for its location to load.
        /// </summary>
        bool sessionStartRequiredAfterResume;
        bool sessionStartEventPending = false;

        /// <summary>
        /// Shows the session-start location once its load event arrives. The pending flag is
        /// cleared first, so a second load event does not show it again.
        /// </summary>
        void AttemptSessionStartOnLoad(string location)
        {
            if(sessionStartEventPending == false)
            {
                return;
            }
            string sessionStartText = PSDKLocation.sessionStart.ToString();
            if(location != sessionStartText)
            {
                return;    
            }
            sessionStartEventPending = false;            
            ShowLocation(PSDKLocation.sessionStart, false);
        }

        /// <summary>
        /// A close means the location was shown, so a still-pending promise resolves true.
        /// </summary>
        private void PsdkEvents_onClosedEvent(string location, long attributes)
        {
            if (_showLocationPromise == null) {
                Debug.Log("PsdkEvents_onClosedEvent _showLocationPromise=null");
            } else {
                Debug.Log("PsdkEvents_onClosedEvent _showLocationPromise.CurState=" + _showLocationPromise.CurState);
            }
            
            if (_showLocationPromise == null || _showLocationPromise.CurState != PromiseState.Pending) return;
            _showLocationPromise.Resolve(true);
        }

        private void PsdkEvents_pauseGameMusicEvent(bool pause)
        {
            PauseGameMusicEvent(pause);
        }

        #endregion

        #region Interstitial

        /// <summary>
        /// Returns false until the PSDK is ready and a location service exists. Otherwise it
        /// reports the location to the service before asking whether it is ready, so each readiness
        /// check is also a report.
        /// </summary>
        public bool IsLocationReady(PSDKLocation location)
        {
            if (IsPsdkReady == false || locationService == null) {
                return false;
            }
            string locationString = location.ToString();
            locationService.ReportLocation(locationString);
            return locationService.IsLocationReady(locationString);
        }

        public bool IsInterstitialVisible()
        {
            return (IsPsdkReady && locationService != null && locationService.IsViewVisible());
        }

        /// <summary>
        /// Each call replaces _showLocationPromise with a new promise. The promise resolves false
        /// at once when the PSDK or the location service is missing, when the location is not
        /// ready, or when Show returns 0 for no source. Otherwise it stays pending until the close
        /// or show-failed callback settles it. For example, calling ShowInterstitialFail before
        /// OnPsdkReady gives a promise already resolved false.
        /// </summary>
        public IPromise<bool> ShowLocation(PSDKLocation location, bool showLoader = false)
        {
            NativeLog("PSDKWrapper ShowLocation " + location);
            _showLocationPromise = new Promise<bool>();

            if (IsPsdkReady == false)
            {
                NativeLog("PSDKWrapper ShowLocation !IsPSDKReady");
                _showLocationPromise.Resolve(false);
            }
            else if (locationService == null)
            {
                NativeLog("PSDKWrapper ShowLocation locationService is null");
                _showLocationPromise.Resolve(false);
            }
            else
            {
                string locationString = location.ToString();
                NativeLog("PsdkLocationManagerProvider.Show for location " + locationString);
                if (IsLocationReady(location) == false) {
                    NativeLog("PSDKWrapper ShowLocation !IsLocationReady");                    
                    _showLocationPromise.Resolve(false);
                } else {
                    NativeLog("PsdkLocationManagerProvider : attempting to show " + locationString);
                    locationService.ReportLocation(locationString);
                    AddBreadCrumb("PSDK.LocationManager.ShowLocation: " + locationString);
                    long delivery = locationService.Show(locationString);
                    if (delivery == 0L) {
                        NativeLog("PsdkLocationManagerProvider - no source for location:" + locationString);
                        _showLocationPromise.Resolve(false);
                    }
                }
            }
            return _showLocationPromise;
        }

        /// <summary>
        /// Each ShowInterstitial method below fixes one PSDKLocation and returns ShowLocation's
        /// promise unchanged.
        /// </summary>
        public IPromise<bool> ShowInterstitialMoreApps()
        {
            return ShowLocation(PSDKLocation.moreApps);
        }

        public IPromise<bool> ShowInterstitialMoreAppsInThisSeries()
        {
            return ShowLocation(PSDKLocation.moreAppsInThisSeries);
        }

        public IPromise<bool> ShowInterstitialBackToMenu()
        {
            return ShowLocation(PSDKLocation.backToMainMenu);
        }

        public IPromise<bool> ShowInterstitialSceneTransition()
        {
            return ShowLocation(PSDKLocation.sceneTransitions);
        }

        public IPromise<bool> ShowInterstitialReplayLevel()
        {
            return ShowLocation(PSDKLocation.replayLevel);
        }

        public IPromise<bool> ShowInterstitialPreLevel()
        {
            return ShowLocation(PSDKLocation.preLevel);
        }

        public IPromise<bool> ShowInterstitialPostLevel()
        {
            return ShowLocation(PSDKLocation.postLevel);
        }

        public IPromise<bool> ShowInterstitialFail()
        {
            return ShowLocation(PSDKLocation.fail);
        }

        public IPromise<bool> ShowInterstitialRetry()
        {
            return ShowLocation(PSDKLocation.retry);
        }

        #endregion

        #region Analytics

        private void CollectAnalytics()
        {
            Debug.Log("PSDK Core Initalizer.CollectAnalytics");
        }

        private string GetGameTimeText()
        {
            // Shows whole minutes, truncated. For example, 125 seconds gives "2". The counter
            // stops at gameTimeMaxMinutes * 60 seconds, so the largest value is "300", which is
            // reported as "300+" to mark the cap.
            string gameTimeText = (gameTimeSeconds / 60).ToString();//in minutes
            if(gameTimeText == gameTimeMaxMinutes.ToString())
            {
                gameTimeText = gameTimeMaxMinutes + "+";
            }
            return gameTimeText;
        }

        /// <summary>
        /// The RV_impression, RV and RV_complete events carry the same two keys: the game_time
        /// minutes text and the caller's rvType.
        /// </summary>
        public void LogEventRVImpression(string rvType)
        {
            if (analyticsService != null)
            {
                var analyticsKeyValues = new Dictionary<string, string>
                {
                    {"game_time", GetGameTimeText()},
                    {"type", rvType}
                };
                analyticsService.LogEvent("RV_impression", analyticsKeyValues);
            }
        }

        public void LogEventRV(string rvType)
        {
            if (analyticsService != null)
            {
                var analyticsKeyValues = new Dictionary<string, string>
                {
                    {"game_time", GetGameTimeText()},
                    {"type", rvType}
                };
                analyticsService.LogEvent("RV", analyticsKeyValues);
            }
        }

        public void LogEventRVComplete(string rvType)
        {
            if (analyticsService != null)
            {
                var analyticsKeyValues = new Dictionary<string, string>
                {
                    {"game_time", GetGameTimeText()},
                    {"type", rvType}
                };
                analyticsService.LogEvent("RV_complete", analyticsKeyValues);
            }
        }

        #region Events

        ///Initiated (NEW EVENT) - when player taps Play button
        public void LogEventRun()
        {
            if (analyticsService != null)
            {
                var analyticsKeyValues = new Dictionary<string, string>();
                // The true flag pairs this event with the EndLogEvent call for "run" in
                // LogEventRun_Complete, so both must use the same name.
                analyticsService.LogEvent("run", analyticsKeyValues, true);//new event
            }
        }

        ///Run Complete - the new end of run event
        public void LogEventRun_Complete(
            string levelId,
            int score, int coins, bool reviveUsed, string failReason)
        {
            if (analyticsService != null)
            {
                // Closes the "run" event opened by LogEventRun and attaches the game_time value.
                analyticsService.EndLogEvent("run", new Dictionary<string, string>
            {
                {"game_time", GetGameTimeText()}
            });
            }
        }

        /// <summary>
        /// Reports a finished run as run_quit or run_failed, with values sorted into coarse ranges.
        /// The revive status prefers used over offered, so reviveUsed true gives
        /// offered_yes_clicked_yes whatever reviveOffered says.
        /// </summary>
        public void LogEventPlayed(
            bool isQuit,
            int bounces,
            int perfectBouncePercent,
            int score,
            bool isScoreRecord,
            int highestScoreLineIndex,
            bool isScoreLineRecord,
            bool reviveOffered,
            bool reviveUsed
        )
        {
            if (analyticsService == null)
            {
                return;
            }

            string eventName = isQuit ? "run_quit" : "run_failed";
            // Bounce counts of 300 or more collapse to "300+"; 299 stays "299".
            string num_of_bounces = bounces>=300 ? "300+" : bounces.ToString();
            string reward = "offered_no";
            if (reviveUsed){
                reward = "offered_yes_clicked_yes";
            }else if (reviveOffered){
                reward = "offered_yes_clciked_no";
            }
            // new_score_line_record carries the line index only when it is a record, while
            // highest_score_line_reached always carries the index.
            string line_reached = isScoreLineRecord ? highestScoreLineIndex.ToString() : "no_new_record";
            string score_text = string.Empty;
            // Scores are rounded down by range: up to 10 exact, up to 100 to tens (57 gives "50",
            // 100 gives "100"), up to 10000 to hundreds (4321 gives "4300"), up to 100000 to
            // thousands (54321 gives "54000"), and above that "100001+". Negative scores fall in
            // the first branch and are sent as they are.
            if (score <= 10) {
                score_text = score.ToString();
            } else if (score <= 100) {
                score_text = (score - (score % 10)).ToString();
            } else if (score <= 10000) {
                score_text = (score - (score % 100)).ToString();
            } else if (score <= 100000) {
                score_text = (score - (score % 1000)).ToString();
            } else {
                score_text = "100001+";
            }
            // The rounded score goes out as new_score_record only when isScoreRecord is true;
            // otherwise the value is "no_new_record".
            string new_score = isScoreRecord ? score_text : "no_new_record";
            var analyticsKeyValues = new Dictionary<string, string>
            {
                {"game_time", GetGameTimeText()},
                {"num_of_bounces", num_of_bounces},
                {"perfect_bounce_area_land_percent", perfectBouncePercent.ToString()},
                {"score", score_text},
                {"new_score_record", new_score},
                {"highest_score_line_reached", highestScoreLineIndex.ToString()},
                {"new_score_line_record", line_reached},
                {"revive_status", reward},
            };
            analyticsService.LogEvent(eventName, analyticsKeyValues);
        }

        /// <summary>
        /// This method and the log methods below each send one fixed event name with the game_time
        /// value, and do nothing before OnPsdkReady caches analytics.
        /// </summary>
        public void LogEventAdShow()
        {
            if (analyticsService != null)
            {
                var analyticsKeyValues = new Dictionary<string, string>
                {
                    {"game_time", GetGameTimeText()}
                };
                analyticsService.LogEvent("ad_show", analyticsKeyValues);
            }
        }

        public void LogNoAdsButtonClicked()
        {
            if (analyticsService != null)
            {
                var analyticsKeyValues = new Dictionary<string, string>
                {
                    {"game_time", GetGameTimeText()}
                };
                analyticsService.LogEvent("no_ads_button_clicked", analyticsKeyValues);
            }
        }

        public void LogEventMuteMusic()
        {
            if (analyticsService != null)
            {
                var analyticsKeyValues = new Dictionary<string, string>
                {
                    {"game_time", GetGameTimeText()}
                };
                analyticsService.LogEvent("mute_music", analyticsKeyValues);
            }
        }

        public void LogEventMuteSound()
        {
            if (analyticsService != null)
            {
                var analyticsKeyValues = new Dictionary<string, string>
                {
                    {"game_time", GetGameTimeText()}
                };
                analyticsService.LogEvent("mute_sound", analyticsKeyValues);
            }
        }

        public void LogEventMuteVibration()
        {
            if (analyticsService != null)
            {
                var analyticsKeyValues = new Dictionary<string, string>
                {
                    {"game_time", GetGameTimeText()}
                };
                analyticsService.LogEvent("mute_vibration", analyticsKeyValues);
            }
        }

        public void LogMainScreen()
        {
            if (analyticsService != null)
            {
                var analyticsKeyValues = new Dictionary<string, string>
                {
                    {"game_time", GetGameTimeText()}
                };
                analyticsService.LogEvent("main_screen", analyticsKeyValues);
            }
        }

        public void LogTapToPlay()
        {
            if (analyticsService != null)
            {
                var analyticsKeyValues = new Dictionary<string, string>
                {
                    {"game_time", GetGameTimeText()}
                };
                analyticsService.LogEvent("tap_to_play", analyticsKeyValues);
            }
        }

        public void LogRunPaused()
        {
            if (analyticsService != null)
            {
                var analyticsKeyValues = new Dictionary<string, string>
                {
                    {"game_time", GetGameTimeText()}
                };
                analyticsService.LogEvent("run_paused", analyticsKeyValues);
            }
        }

        public void LogRunResumed()
        {
            if (analyticsService != null)
            {
                var analyticsKeyValues = new Dictionary<string, string>
                {
                    {"game_time", GetGameTimeText()}
                };
                analyticsService.LogEvent("run_resumed", analyticsKeyValues);
            }
        }

        #endregion

        /// <summary>
        /// Overwrites obj's fields in place from remote JSON through JsonUtility.FromJsonOverwrite
        /// and returns the same instance. The game level data service is fetched lazily. If the
        /// service is still unavailable, the JSON is null or empty, or the fetch or the parse
        /// throws, obj comes back without the remote data and the failure is only logged.
        /// </summary>
        public static T LoadObjFromPSDK<T>(T obj, string gldFilePath = "") where T : ScriptableObject
        {
            Debug.Log("LoadObjFromPSDK (" + typeof(T).Name + ") " + gldFilePath);

            if (remoteGldService == null)
            {
                remoteGldService = PSDKMgr.Instance.GetGameLevelDataService();
            }

            if (remoteGldService == null)
            {
                Debug.Log("Remote gld service is not ready");
                return obj == null ? null : obj;
            }

            // Declared outside the try so the catch can log the raw JSON that failed to parse.
            string jsonData = string.Empty;

            try
            {
                jsonData = remoteGldService.GetDataFileContent(gldFilePath, "json");
                if (jsonData == null || jsonData.Length == 0)
                {
                    Debug.Log("Data json is null or empty");
                    return obj == null ? null : obj;
                }

                JsonUtility.FromJsonOverwrite(jsonData, obj);
            }
            catch (Exception e)
            {
                Debug.Log("Failed to parse remote gld json. Exception message = " + e.Message + "\n\n json:\n " +
                          jsonData);
                return obj == null ? null : obj;
            }

            Debug.Log("Data json downloaded and parsed successfully");
            return obj;
        }

        #endregion

        #region Banner

        /// <summary>
        /// Reads the saved RunFails count on every call, and nothing happens below 5. Show is
        /// reached only after OnPsdkReady has cached bannerService, and the result is logged.
        /// OnPsdkReady and the location-failed handler both call this.
        /// </summary>
        public void ShowBanner()
        {
            var runFails = TTPlayerPrefs.GetInt("RunFails", 0);

            if(runFails < 5){//show only from the 5th fail and forward
                return;
            }
            
            bool shown = (bannerService != null) && psdkMgr.GetBannersService().Show();
            Debug.Log("PsdkWrapper ShowBanner result="+shown);
        }

        public void HideBanner()
        {
            if (bannerService != null)
            {
                bannerService.Hide();
            }
        }

        #endregion

        #region RV

        /// <summary>
        /// Static events start with an empty delegate, so they can be raised without a null check
        /// even when the game has no subscriber.
        /// </summary>
        public static event Action PSDKReadyEvent = delegate {};

        public static event Action<bool> PauseGameMusicEvent = delegate { };

        public static event Action<bool> RVClosedEvent = delegate { };

        public static event Action ReturnFromBackgroundNewSession = delegate { };

        public static event Action ReturnFromBackgroundRestartApp = delegate { };
        
        public bool IsRVReady()
        {
            return (IsPsdkReady && rewardedAdsService != null && rewardedAdsService.IsAdReady());
        }

        /// <summary>
        /// Resolves false at once when the PSDK or the ad is not ready. Otherwise the ad is shown
        /// and the promise stays pending until the rewarded-ad close callback reaches
        /// HandleRvResult. Each call replaces the stored promise.
        /// </summary>
        public IPromise<bool> ShowRV()
        {
            _showRVPromise = new Promise<bool>();

            if (IsPsdkReady == false)
            {
                _showRVPromise.Resolve(false);
            }
            else if (IsRVReady() == false)
            {
                _showRVPromise.Resolve(false);
            }
            else
            {
                rewardedAdsService.ShowAd();
            }

            return _showRVPromise;
        }

        /// <summary>
        /// The promise is settled at most once, but RVClosedEvent fires on every close result,
        /// including one whose promise was already resolved or never created by ShowRV.
        /// </summary>
        private void HandleRvResult(bool success)
        {
            if (_showRVPromise != null && _showRVPromise.CurState == PromiseState.Pending)
            {
                _showRVPromise.Resolve(success);
            }

            //Invoke event for game to know if the RV was a success
            RVClosedEvent(success);
        }

        #endregion

        #region Social

        public bool IsSocialServiceAvailable()
        {
            return (socialService != null);
        }

        public bool IsSocialConnected()
        {
            return (socialService != null && socialService.IsAuthenticated());
        }

        /// <summary>
        /// Connect and disconnect buttons are offered only when psdkData.IsGP is true and a social
        /// service exists. The authentication state picks exactly one of the two.
        /// </summary>
        public bool ShouldShowSocialConnectButton()
        {
            return (socialService != null && psdkData.IsGP == true && socialService.IsAuthenticated() == false);
        }

        public bool ShouldShowSocialDisconnectButton()
        {
            return (socialService != null && psdkData.IsGP == true && socialService.IsAuthenticated() == true);
        }

        public void RequestSocialConnect()
        {
            if (socialService != null)
            {
                socialService.Authenticate();
            }
        }

        /// <summary>
        /// Sign-out also requires IsGP, unlike RequestSocialConnect.
        /// </summary>
        public void RequestSocialDisconnect()
        {
            if (socialService != null && psdkData.IsGP == true)
            {
                socialService.SignOut();
            }
        }

        /// <summary>
        /// Relays the PSDK result to the static onSocialAuthenticate event.
        /// </summary>
        public void PsdkEvents_OnSocialAuthenticate(bool result)
        {
            Debug.Log("PsdkWrapper PsdkEvents_OnSocialAuthenticate result="+result);
            onSocialAuthenticate(result);
        }

        public void PsdkEvents_OnSocialSignOut()
        {
            Debug.Log("PsdkWrapper PsdkEvents_OnSocialSignOut");
            onSocialSignOut();
        }
        
        /// <summary>
        /// Sends the score only when a social service exists, the score beats the last reported one
        /// and a leaderboard id is set. For example, with 120 stored, a score of 100 is skipped,
        /// while 150 is sent and saved to TTPlayerPrefs as the new floor.
        /// </summary>
        public void RequestUpdateLeaderboard(int score)
        {  
            NativeLog("PsdkWrapper RequestUpdateLeaderboard score=" + score);
            if (socialService == null) {
                Debug.Log("PsdkWrapper socialService=null");
                return;
            }
            if (score <= lastReportedLeaderboardScore) {
                return;
            }
            if (psdkData.LeaderboardId.Length <= 0) {
                return;
            }
            socialService.SetPlayerScore(psdkData.LeaderboardId, score);
            lastReportedLeaderboardScore = score;
            TTPlayerPrefs.SetInt("LastReportedLeaderboardScore", lastReportedLeaderboardScore);
        }

        /// <summary>
        /// Raises NoInternetEvent and stops when offline; otherwise opens the leaderboard if a
        /// social service exists.
        /// </summary>
        public void RequestOpenLeaderboard()
        {
            if(networkCheck.HasInternetConnection() == false)
            {
                NoInternetEvent();
                return;
            }
            NativeLog("PsdkWrapper RequestOpenLeaderboard socialService="+((socialService == null) ? " is null" : " is not null"));
            if (socialService != null)
            {
                socialService.ShowLeaderboard();
            }
        }

        /// <summary>
        /// Returns true only when the achievement was sent, which needs a social service, a
        /// connection and an authenticated player. Progress is always reported as 100, with the id
        /// mapped through psdkData.GetAchivUrl.
        /// </summary>
        public bool RequestReportAchivement(string achivementId)
        {
            if (socialService == null)
            {
                return false;
            }
            Debug.Log("PSDK Report achivement: " + achivementId);
            
            //droid - report only if online and logged in
            if(networkCheck.HasInternetConnection() == false || socialService.IsAuthenticated() == false)
            {
                return false;
            }
            socialService.ReportProgress(psdkData.GetAchivUrl(achivementId), 100.0);

            return true;
        }

        public void RequestOpenAchivements()
        {
            NativeLog("PsdkWrapper RequestOpenLeaderboard socialService="+((socialService == null) ? " is null" : " is not null"));
            if (socialService != null)
            {
                socialService.ShowAchievements();
            }
        }

        #endregion

        #region Share

        /// <summary>
        /// Shares using the subject, body, store URL and header from PsdkData, and does nothing
        /// before OnPsdkReady caches the share service.
        /// </summary>
        public void RequestShare()
        {
            if (shareService != null)
            {
                shareService.ShareWithImage(psdkData.shareSubject, psdkData.shareBody, psdkData.AppStoreUrl, psdkData.shareHeader);
            }
        }

        #endregion

        #region MoreApps

        /// <summary>
        /// Requests the same location as ShowInterstitialMoreApps.
        /// </summary>
        public IPromise<bool> RequestMoreApps()
        {
            return ShowLocation(PSDKLocation.moreApps);
        }

        public bool IsMoreAppsReady()
        {
            return IsLocationReady(PSDKLocation.moreApps);
        }

        #endregion

        #region RateUs

        /// <summary>
        /// Returns false with no rate-us service; otherwise returns whatever the service reports
        /// for the satisfaction point.
        /// </summary>
        public bool RequestRateUsLargeSatisfactionPoint()
        {
            if (rateUsService == null)
            {
                return false;
            }

            return rateUsService.LargeSatisfactionPointReached();
        }

        public void RequestRateUsNeverShow()
        {
            if (rateUsService != null)
            {
                rateUsService.NeverShow();
            }
        }

        /// <summary>
        /// An offline call raises NoInternetEvent instead of showing the prompt.
        /// </summary>
        public void RequestRateUs()
        {
            if(networkCheck.HasInternetConnection() == false)
            {
                NoInternetEvent();
                return;
            }
            if (rateUsService != null)
            {
                rateUsService.Show();
            }
        }

        #endregion

        #region Billing

        /// <summary>
        /// Returns true only when a connection exists and a billing service is cached, after
        /// starting the restore. Completion arrives later through
        /// PsdkEvents_BillingPurchaseRestored. Passing false suppresses NoInternetEvent, as the
        /// automatic restore in OnPsdkReady does.
        /// </summary>
        public bool RequestRestorePurchases(bool raise_not_internet_event = true)
        {
            if(networkCheck.HasInternetConnection() == false)
            {
                if(raise_not_internet_event)
                {
                    NoInternetEvent();
                }
                return false;
            }

            NativeLog("PSDK Wrapper::Requesting Restore Purchase");
            if (billingService == null)
            {
                NativeLog("PSDK Wrapper::Billing Services::Null");
                return false;
            }

            NativeLog("PSDK Wrapper::Restoring Purchases");
            billingService.RestorePurchases();
            return true;
        }

        /// <summary>
        /// The Conditional attribute drops calls to this method from builds without UNITY_EDITOR,
        /// so it can simulate a successful restore only in the editor.
        /// </summary>
        [System.Diagnostics.Conditional("UNITY_EDITOR")] //remove on device builds
        private void ForceRestore()
        {
            //simualte restore complete
            PsdkEvents_BillingPurchaseRestored(true);
        }

        public bool IsRetoreInProgress()
        {
            return (billingService != null && billingService.IsRestoreInProgress());
        }

        /// <summary>
        /// After a restore, an owned "noads" item hides any banner still shown, and then the result
        /// is relayed through NotifyOnBillingPurchaseRestored.
        /// </summary>
        public void PsdkEvents_BillingPurchaseRestored(bool restoreResult)
        {
            if (IsPurchased("noads")) {
                //Remove the banner from here - if still exists - users allowed to hide banner during multiple levels
                HideBanner();
            }
            
            NotifyOnBillingPurchaseRestored(restoreResult);
        }

        /// <summary>
        /// False while billing is not cached, so ownership checks before OnPsdkReady report nothing
        /// as owned.
        /// </summary>
        public bool IsPurchased(string itemId)
        {
            return (billingService != null && billingService.IsPurchased(itemId));
        }

        /// <summary>
        /// Returns true once the purchase request is handed to billing, and the outcome comes later
        /// through PsdkEvents_BillingPurchaseComplete. An offline call raises NoInternetEvent and
        /// returns false.
        /// </summary>
        public bool PurchaseItem(string itemId)
        {
            if(networkCheck.HasInternetConnection() == false)
            {
                NoInternetEvent();
                return false;
            }

            if (billingService != null)
            {
                billingService.PurchaseItem(itemId);
                return true;
            }

            return false;//can't purchase
        }

        public bool IsPurchaseInProgress()
        {
            return (billingService != null && billingService.IsPurchaseInProgress());
        }

        public static event Action<string> BillingPurchaseCompleted = delegate { };
        public static event Action<string> BillingPurchaseFailed = delegate { };

        public void PsdkEvents_NotifyOnBillingPurchaseRestored(bool success)
        {
        }

        /// <summary>
        /// Only Success raises BillingPurchaseCompleted. Failed and any other result code raise
        /// BillingPurchaseFailed with the purchased item id.
        /// </summary>
        public void PsdkEvents_BillingPurchaseComplete(PurchaseIAPResult result)
        {
            if (result.result == PurchaseIAPResultCode.Success)
            {
                BillingPurchaseCompleted(result.purchasedItem.id);
            }
            else if (result.result == PurchaseIAPResultCode.Failed)
            {
                BillingPurchaseFailed(result.purchasedItem.id);
            }
            else
            {
                BillingPurchaseFailed(result.purchasedItem.id);
            }
        }

        public static event Action<bool> NotifyOnBillingPurchaseRestored = delegate { };

        public static event Action OnBillingInit = delegate { };

        /// <summary>
        /// Marks billing ready and raises OnBillingInit each time the billing init callback
        /// arrives.
        /// </summary>
        public void PsdkEvents_BillingInit(BillerErrors errors)
        {
            IsBillingReady = true;
            OnBillingInit();
        }

        public void ClearTransactions()
        {
            if (billingService != null)
            {
                billingService.ClearTransactions();
            }
        }

        public bool IsConsumable(string itemId)
        {
            return (billingService != null && billingService.IsConsumable(itemId));
        }

        /// <summary>
        /// Without billing, the price helpers return fallbacks: "Unavailable", an empty currency
        /// symbol and 0.
        /// </summary>
        public string GetLocalizedPriceString(string itemId)
        {
            return (billingService != null) ? billingService.GetLocalizedPriceString(itemId) : "Unavailable";
        }

        public string GetISOCurrencySymbol(string itemId)
        {
            return (billingService != null) ? billingService.GetISOCurrencySymbol(itemId) : string.Empty;
        }

        public decimal GetPriceInLocalCurrency(string itemId)
        {
            return (billingService != null) ? billingService.GetPriceInLocalCurrency(itemId) : 0;
        }

        /// <summary>
        /// The game's item id is mapped to the store id through psdkData.GetInappStoreId before the
        /// billing service is asked.
        /// </summary>
        public bool IsNoAdsItem(string itemId)
        {
            return (billingService != null && billingService.IsNoAdsItem(psdkData.GetInappStoreId(itemId)));
        }

        public static event Action<bool> onSocialAuthenticate = delegate { };

        public static event Action onSocialSignOut = delegate { };

        public static event Action NoInternetEvent = delegate { };
        #endregion

        #region PSDK specific events

        /// <summary>
        /// Forwards to the analytics overload that takes an object dictionary, with a fixed first
        /// argument of 4. Nothing is sent before OnPsdkReady caches analytics.
        /// </summary>
        public void LogDDNAEvent(string event_name, Dictionary<string, object> event_data)
        {
            if (analyticsService != null)
            {
                analyticsService.LogEvent(4, event_name, event_data);
            }
        }

        //DDNA event: "missionStarted"
        public void LogDDNAMissionStarted(bool isContinue, int score)
        {
            Dictionary<string, object> event_data = new Dictionary<string, object>();
            // begin is 1 for a new mission and 0 for a continue, matching missionStartedType "new"
            // or "revived".
            event_data.Add("begin", isContinue ? 0 : 1);
            event_data.Add("isTutorial", false);
            event_data.Add("missionName", "Bounce Run");
            event_data.Add("missionStartedType", isContinue ? "revived" : "new");
            event_data.Add("userScore", score);
            LogDDNAEvent("missionStarted", event_data);
        }

        //DDNA event: "missionFailed"
        public void LogDDNAMissionFailed(bool isContinue, int heightReached, int perfectBouncePercent, int score)
        {
            Dictionary<string, object> event_data = new Dictionary<string, object>();
            // Follows the same begin rule as missionStarted, while terminationReason and
            // missionName are fixed values.
            event_data.Add("begin", isContinue ? 0 : 1);
            event_data.Add("heightReached", heightReached);
            event_data.Add("isTutorial", false);
            event_data.Add("missionName", "Bounce Run");
            event_data.Add("perfectBounceArea", perfectBouncePercent);
            event_data.Add("terminationReason", "Ball fell");
            event_data.Add("userScore", score);
            LogDDNAEvent("missionFailed", event_data);
        }

        //DDNA event: "missionAbandoned"
        public void LogDDNAMissionAbandoned(bool isContinue, int heightReached, int perfectBouncePercent, int score)
        {
            Dictionary<string, object> event_data = new Dictionary<string, object>();
            event_data.Add("heightReached", heightReached);
            event_data.Add("isTutorial", false);
            event_data.Add("missionName", "Bounce Run");
            event_data.Add("perfectBounceArea", perfectBouncePercent);
            event_data.Add("terminationReason", "Ball fell");
            event_data.Add("userScore", score);
            LogDDNAEvent("missionAbandoned", event_data);
        }

        //DDNA event: "tutorialStep"
        public void LogDDNATutorialStep(int stepId, string stepName)//(FTUE actions start at 1)
        {
            Dictionary<string, object> event_data = new Dictionary<string, object>();
            event_data.Add("stepType", "mandatory"); //("mandatory" for ftue event,  "optional" for tutorials)
            event_data.Add("tutorialStepID", stepId);
            // The tutorial name is fixed, so stepId and stepName identify the step within it.
            event_data.Add("tutorialName", "FTUE");
            event_data.Add("tutorialStepName", stepName);
            LogDDNAEvent("tutorialStep", event_data);
        }

        #endregion
    }
}
