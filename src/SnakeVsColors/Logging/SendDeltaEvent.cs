/*
 * Builds analytics event payloads as string-keyed dictionaries and passes each one to LogDNA.Send
 * under an event name. Most public methods fill a fresh dictionary through chained private
 * extension helpers. The rate-us UI events instead start from AddLevelScoreXP and copy their
 * segment fields out of PlayerPrefs. The helpers read live state from LevelDriver.Instance,
 * LevelMap, ScoreManager and RunStatistics at call time, so a level must be loaded when an event
 * fires. The dictionary indexer overwrites, so a key written later replaces an earlier one;
 * missionStarted and the rv events rely on this to adjust the shared fields.
 */
using System.Collections.Generic;
using HyperCasualCore.Logging;
using SnakeVsColors.Runtime.Components.SystemComponents;
using SnakeVsColors.Runtime.Data;
using SnakeVsColors.Runtime.Utilities.EndlessUtilities;
using SnakeVsColors.Runtime.Utilities.GameUtilities;
using UnityEngine;

namespace SnakeVsColors.Logging
{
    public static class SendDeltaEvent
    {
        /// <summary>
        /// Re-reads LevelDriver.Instance on every access instead of caching it, so each helper sees
        /// whichever driver is current when the event fires.
        /// </summary>
        public static LevelDriver Driver => LevelDriver.Instance;

        /// <summary>
        /// The four rate-us methods differ only in their UIAction, UIName and UIType strings.
        /// Segment fields come from PlayerPrefs keys rather than from the driver, and UILocation
        /// holds the saved mission type.
        /// </summary>
        public static void uiInteraction_RateUsNever()
        {
            var data = AddLevelScoreXP(new Dictionary<string, object>());
            data["UIAction"] = "rate-us no thanks";
            data["UILocation"] = RunStatistics.GetSavedMissionType();
            data["UIName"] = "rate us no-thanks button clicked";
            data["UIType"] = "button";
            data["segmentName"] = PlayerPrefs.GetString("segmentName");
            data["segmentNumber"] = PlayerPrefs.GetInt("segmentNumber");
            data["totalSegmentNumber"] = PlayerPrefs.GetInt("totalSegmentNumber");
            LogDNA.Send("uiInteraction", data);
        }
        
        public static void uiInteraction_RateUsLater()
        {
            var data = AddLevelScoreXP(new Dictionary<string, object>());
            data["UIAction"] = "rate-us later";
            data["UILocation"] = RunStatistics.GetSavedMissionType();
            data["UIName"] = "rate us later button clicked";
            data["UIType"] = "button";
            data["segmentName"] = PlayerPrefs.GetString("segmentName");
            data["segmentNumber"] = PlayerPrefs.GetInt("segmentNumber");
            data["totalSegmentNumber"] = PlayerPrefs.GetInt("totalSegmentNumber");
            LogDNA.Send("uiInteraction", data);
        }
        
         public static void uiInteraction_RateUsPressed()
        {
            var data = AddLevelScoreXP(new Dictionary<string, object>());
            data["UIAction"] = "rate-us button";
            data["UILocation"] = RunStatistics.GetSavedMissionType();
            data["UIName"] = "rate us button clicked";
            data["UIType"] = "button";
            data["segmentName"] = PlayerPrefs.GetString("segmentName");
            data["segmentNumber"] = PlayerPrefs.GetInt("segmentNumber");
            data["totalSegmentNumber"] = PlayerPrefs.GetInt("totalSegmentNumber");
            LogDNA.Send("uiInteraction", data);
        }
        
        public static void uiInteraction_RateUsPopup()
        {
            var data = AddLevelScoreXP(new Dictionary<string, object>());
            data["UIAction"] = "impression";
            data["UILocation"] = RunStatistics.GetSavedMissionType();
            data["UIName"] = "rate us popup impression";
            data["UIType"] = "popup";
            data["segmentName"] = PlayerPrefs.GetString("segmentName");
            data["segmentNumber"] = PlayerPrefs.GetInt("segmentNumber");
            data["totalSegmentNumber"] = PlayerPrefs.GetInt("totalSegmentNumber");
            LogDNA.Send("uiInteraction", data);
        }

        /// <summary>
        /// Uses the same mission and segment fields as the mission events, then removes missionID,
        /// so the revive payload keeps missionName, missionType and the score fields but has no ID.
        /// </summary>
        public static void rvWatched()
        {
            var data = new Dictionary<string, object>()
                .AddMissionInfo()
                .AddSegmentInfo();
            
            data.Remove("missionID");

            data["location"] = "death screen";
            data["rvType"] = "revive";
            LogDNA.Send("rvWatched", data);
        }
        
        public static void rvImpression()
        {
            var data = new Dictionary<string, object>()
                .AddMissionInfo()
                .AddSegmentInfo();
            
            data.Remove("missionID");

            data["location"] = "death screen";
            // The same payload as rvWatched, plus rvAvailable, which is fixed at 1 here.
            data["rvAvailable"] = 1;
            data["rvType"] = "revive";
            LogDNA.Send("rvImpression", data);
        }
        
        public static void missionAbandoned()
        {
            // Differs from missionCompleted only by AddSnakeInfo, which adds the snake's current
            // color state name and speed type.
            var data = new Dictionary<string, object>()
                .AddMissionBase()
                .AddMissionStartType()
                .AddSegmentInfo()
                .AddSnakeInfo();

            LogDNA.Send("missionAbandoned", data);
        }

        public static void missionCompleted()
        {
            var data = new Dictionary<string, object>()
                .AddMissionBase()
                .AddMissionStartType()
                .AddSegmentInfo();

            LogDNA.Send("missionCompleted", data);
        }

        public static void missionFailed()
        {
            var data = new Dictionary<string, object>()
                .AddMissionBase()
                .AddMissionStartType()
                .AddSegmentInfo()
                .AddSnakeInfo();

            // A null SnakeKiller is logged as the string Distance. Otherwise the value is the name
            // that ColorMap gives for the killer's Target color.
            data["obstacleColor"] = Driver.SnakeKiller == null ? "Distance" : ColorMap.Instance.GetColorName(Driver.SnakeKiller.Target);
            

            LogDNA.Send("missionFailed", data);
        }

        public static void missionStarted()
        {
            var data = new Dictionary<string, object>()
                .AddMissionBase()
                .AddMissionStartType()
                .AddSegmentName();
            
            // AddMissionBase has already written userScore from RunScore, so this later write wins
            // and the event reports PreviousRunScore instead.
            data["userScore"] = ScoreManager.Instance.PreviousRunScore;
            
            LogDNA.Send("missionStarted", data);
        }
        
        private static Dictionary<string, object> AddSnakeInfo(this Dictionary<string, object> data)
        {   
            data["snakeColor"] = Driver.Snake.State.Name;
            data["speed"] = RunStatistics.GetSpeedType();

            return data;
        }

        private static Dictionary<string, object> AddSegmentInfo(this Dictionary<string, object> data)
        {
            // Finite levels take the segment from the driver and turn its zero-based SegmentIndex
            // into a one-based number; index 2 gives segmentNumber 3. Endless runs ask the
            // BatchManager on the driver's GameObject for the segment and use its static
            // SegmentsPassed + 1. In both branches the "(Clone)" suffix that Unity appends to
            // instantiated objects is stripped, so Segment_A(Clone) is logged as Segment_A.
            if (Driver.Type == Runtime.Enums.LevelType.Finite)
            {
                data["segmentName"] = Driver.CurrentSegment.name.Replace("(Clone)", string.Empty);
                data["segmentNumber"] = Driver.SegmentIndex + 1;

                return data;
            }

            var manager = Driver.GetComponent<Runtime.Components.LevelComponents.BatchManager>();

            data["segmentName"] = manager.CurrentSegment.name.Replace("(Clone)", string.Empty);
            data["segmentNumber"] = Runtime.Components.LevelComponents.BatchManager.SegmentsPassed + 1;

            return data;
        }
        
        /// <summary>
        /// Does the same segment lookup as AddSegmentInfo but writes only segmentName, so
        /// segmentNumber stays out of the missionStarted payload.
        /// </summary>
        private static Dictionary<string, object> AddSegmentName(this Dictionary<string, object> data)
        {
            if (Driver.Type == Runtime.Enums.LevelType.Finite)
            {
                data["segmentName"] = Driver.CurrentSegment.name.Replace("(Clone)", string.Empty);
                return data;
            }

            var manager = Driver.GetComponent<Runtime.Components.LevelComponents.BatchManager>();

            data["segmentName"] = manager.CurrentSegment.name.Replace("(Clone)", string.Empty);

            return data;
        }

        private static Dictionary<string, object> AddMissionStartType(this Dictionary<string, object> data)
        {
            // Any StartType other than New is logged as revive.
            data["missionStartedType"] = Driver.StartType == Runtime.Enums.MissionStartType.New ? "new" : "revive";

            return data;
        }

        /// <summary>
        /// Sets isTutorial and then delegates, so each mission event also receives the
        /// AddMissionInfo and AddLevelScoreXP fields.
        /// </summary>
        private static Dictionary<string, object> AddMissionBase(this Dictionary<string, object> data)
        {
            data["isTutorial"] = false; // No tutorial yet.

            return AddMissionInfo(data);
        }

        private static Dictionary<string, object> AddMissionInfo(this Dictionary<string, object> data)
        {
            // For finite levels, missionID and missionName are both the one-based LevelIndex;
            // LevelIndex 0 gives "1" for each. Endless runs use EndlessRunCounter's run count for
            // the ID and its new count for the name. Both values are stored as strings, while
            // totalSegmentNumber stays the raw RunStatistics value.
            var id = Driver.Type == Runtime.Enums.LevelType.Finite ?
                LevelMap.Instance.LevelIndex + 1 :
                EndlessRunCounter.GetRunCount();

            var name = Driver.Type == Runtime.Enums.LevelType.Finite ?
                LevelMap.Instance.LevelIndex + 1 :
                EndlessRunCounter.GetNewCount();

            data["missionID"] = id.ToString();
            data["missionName"] = name.ToString();
            data["missionType"] = Driver.Type == Runtime.Enums.LevelType.Finite ? "levels" : "endless";
            data["totalSegmentNumber"] = RunStatistics.GetSegmentCount();

            AddLevelScoreXP(data);

            return data;
        }

        private static Dictionary<string, object> AddLevelScoreXP(this Dictionary<string, object> data)
        {
            // userLevel holds the highscore and userXP holds the highest level reached from
            // LevelMap. userScore is the current RunScore.
            data["userLevel"] = ScoreManager.Instance.GetHighscore();
            data["userScore"] = ScoreManager.Instance.RunScore;
            data["userXP"] = LevelMap.Instance.GetHighestLevelReached();

            return data;
        }
    }
}
