/*
 * Saves a snapshot of the current run into PlayerPrefs and later turns that snapshot into a
 * missionAbandoned analytics event. SaveCurrentRunState gathers mission, segment, snake and score
 * values from LevelDriver, LevelMap, BatchManager and ScoreManager, while SetRunStarted and
 * RemoveRunStarted toggle the in_run flag. TrySendMissionAbandoned sends only while that flag is
 * set and clears it afterwards, so the same flagged run is not reported twice. Finite levels and
 * endless runs take separate branches for the mission and segment values.
 */
using System.Collections.Generic;
using HyperCasualCore.Logging;
using SnakeVsColors.Logging;
using SnakeVsColors.Runtime.Components.LevelComponents;
using SnakeVsColors.Runtime.Components.SystemComponents;
using SnakeVsColors.Runtime.Data;
using SnakeVsColors.Runtime.Enums;
using SnakeVsColors.Runtime.Utilities.EndlessUtilities;
using UnityEngine;

namespace SnakeVsColors.Runtime.Utilities.GameUtilities
{
    public static class RunStatistics
    {
        public const string RunStartedKey = "in_run";
        public static LevelDriver Driver => LevelDriver.Instance;

        public static void TrySendMissionAbandoned()
        {
            // A missing key counts as 0, so a game that never started a run sends nothing.
            var started = PlayerPrefs.GetInt( RunStartedKey, 0 ) != 0;

            if (!started)
                return;

            var entries = new Dictionary<string, object>();
            entries.Add( "isTutorial", false );
            // missionID and missionName are saved as ints and turned into strings here; the
            // segment and user values go out exactly as stored.
            entries.Add( "missionID", PlayerPrefs.GetInt( "missionID" ).ToString() );
            entries.Add( "missionName", PlayerPrefs.GetInt( "missionName" ).ToString() );
            // Both helpers turn the stored enum integers back into the text labels used in the
            // event.
            entries.Add( "missionStartedType", GetSavedMissionStartType() );
            entries.Add( "missionType", GetSavedMissionType() );
            entries.Add( "segmentName", PlayerPrefs.GetString( "segmentName" ) );
            entries.Add( "segmentNumber", PlayerPrefs.GetInt( "segmentNumber" ) );
            entries.Add( "snakeColor", PlayerPrefs.GetString( "snakeColor" ) );
            entries.Add( "totalSegmentNumber", PlayerPrefs.GetInt( "totalSegmentNumber" ) );
            entries.Add( "userLevel", PlayerPrefs.GetInt( "userLevel" ) );
            entries.Add( "userScore", PlayerPrefs.GetInt( "userScore" ) );
            entries.Add( "userXP", PlayerPrefs.GetInt( "userXP" ) );

            LogDNA.Send( "missionAbandoned", entries );

            // Cleared after sending, so a second call finds no started run and returns early.
            RemoveRunStarted();
        }

        public static string GetSavedMissionType()
        {
            var missionTypeID = PlayerPrefs.GetInt( "missionType" );
            var type = (LevelType)missionTypeID;

            // Any stored value other than Finite is reported as endless.
            return (type == LevelType.Finite) ? "levels" : "endless";
        }

        private static string GetSavedMissionStartType()
        {
            var startTypeID = PlayerPrefs.GetInt( "missionStartType" );
            var type = (MissionStartType)startTypeID;

            // Any stored value other than New is reported as revive.
            return type == MissionStartType.New ? "new" : "revive";
        }

        public static void SetRunStarted()
        {
            PlayerPrefs.SetInt( RunStartedKey, 1 );
        }

        public static void RemoveRunStarted()
        {
            PlayerPrefs.SetInt( RunStartedKey, 0 );
        }

        public static void SaveCurrentRunState()
        {
            var driver = LevelDriver.Instance;
            // For a finite level both mission values are the one-based level number, e.g.
            // LevelIndex 2 gives 3; endless runs use the run and new counters from
            // EndlessRunCounter instead.
            var missionID = driver.Type == LevelType.Finite ? LevelMap.Instance.LevelIndex + 1 : EndlessRunCounter.GetRunCount();
            PlayerPrefs.SetInt( "missionID", missionID );
            var missionName = driver.Type == LevelType.Finite ? LevelMap.Instance.LevelIndex + 1 : EndlessRunCounter.GetNewCount();
            PlayerPrefs.SetInt( "missionName", missionName );
            PlayerPrefs.SetInt( "missionStartType", (int)driver.StartType );
            PlayerPrefs.SetInt( "missionType", (int)driver.Type );
            PlayerPrefs.SetString( "segmentName", GetSegmentName() );
            PlayerPrefs.SetInt( "segmentNumber", GetSegmentNumber() );
            PlayerPrefs.SetString( "snakeColor", Driver.Snake.State.Name );
            // GetSpeedType throws for a speed outside Slow, Normal and Fast, which stops the save
            // here with the earlier keys already written.
            PlayerPrefs.SetInt( "speed", GetSpeedType() );
            PlayerPrefs.SetInt( "totalSegmentNumber", GetSegmentCount() );
            // userLevel takes the highscore, userScore the previous run's score and userXP the
            // highest level reached.
            PlayerPrefs.SetInt( "userLevel", ScoreManager.Instance.GetHighscore() );
            PlayerPrefs.SetInt( "userScore", ScoreManager.Instance.PreviousRunScore );
            PlayerPrefs.SetInt( "userXP", LevelMap.Instance.GetHighestLevelReached() );
        }

        public static int GetSegmentNumber()
        {
            // Finite levels count from the driver's segment index and endless runs from
            // BatchManager.SegmentsPassed, both shifted to one-based; e.g. 0 segments passed
            // reports segment 1.
            if (Driver.Type == LevelType.Finite)
                return Driver.SegmentIndex + 1;

            return BatchManager.SegmentsPassed + 1;
        }

        public static string GetSegmentName()
        {
            if (Driver.Type == LevelType.Finite)
                return Driver.CurrentSegment.name.Replace( "(Clone)", string.Empty );

            // Endless runs read the current segment from the BatchManager on the driver's
            // GameObject, the one GenerateEndlessLayout adds.
            var manager = Driver.GetComponent<BatchManager>();
            return manager.CurrentSegment.name.Replace( "(Clone)", string.Empty );
        }

        public static int GetSpeedType()
        {
            switch (LevelDriver.Instance.Snake.Speed)
            {
                case SpeedType.Slow: return 1;
                case SpeedType.Normal: return 2;
                case SpeedType.Fast: return 3;
                // Any other SpeedType throws instead of falling back to a default number.
                default: throw new System.NotImplementedException( "Unknown speed type requested for analytics" );
            }
        }

        public static int GetSegmentCount()
        {
            // Finite levels report how many segments were built; endless runs report how many
            // BatchManager has generated so far.
            if (LevelDriver.Instance.Type == LevelType.Finite)
                return LevelDriver.Instance.Segments.Count;

            var manager = LevelDriver.Instance.GetComponent<BatchManager>();
            return manager.TotalGeneratedSegments;
        }
    }
}
