using System.Collections.Generic;
using UnityEngine;

namespace SnakeVsColors.Runtime.Components.InterfaceComponents
{
    public class PsdkData : ScriptableObject
    {
        // The running store: Google Play when set, else the iOS App Store.
        public bool IsGP;

        public string LeaderboardId;
        public string AppStoreUrlGP;
        public string AppStoreUrlIOS;

        public string shareSubject;
        public string shareBody;
        public string shareHeader;

        // Percent of a level's segments to pass, and segments to pass in endless, before a revive is offered.
        public float reviveBestScorePercentageRequirement;
        public int reviveSegmentThresholdInEndless;

        public List<AchivementData> Achivements;
        public List<InappData> Inapps;

        public string AppStoreUrl { get; private set; }

        public void SetUrls()
        {
            AppStoreUrl = IsGP ? AppStoreUrlGP : AppStoreUrlIOS;
        }

        public string GetAchivUrl(string id)
        {
            var data = Achivements.Find(item => item.id == id);

            return data == null ? id : IsGP ? data.urlGP : data.urlIOS;
        }

        public string GetInappStoreId(string id)
        {
            var data = Inapps.Find(item => item.id == id);

            return data == null ? id : IsGP ? data.iapIdGP : data.iapIdIOS;
        }
    }
}
