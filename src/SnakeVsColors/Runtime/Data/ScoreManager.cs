/*
 * Singleton ScriptableObject that holds the current run's score and the persisted highscore.
 * StartRun resets the run and drops every RunScoreUpdated subscriber, so listeners must subscribe
 * after it. AddToRunScore raises that event with the new total, and HandleRunEnd writes the
 * highscore to PlayerPrefs only when it is beaten.
 */
using HyperCasualCore.Logging;
using HyperCasualCore.Runtime.Extensions.ObjectExtensions;
using SnakeVsColors.Runtime.Utilities.GameUtilities;
using System;
using UnityEngine;

namespace SnakeVsColors.Runtime.Data
{
	public class ScoreManager : ScriptableObject
	{
		public const string HighscorePrefKey = "highscore";

		public event EventHandler<IntArgs> RunScoreUpdated;

		public int RunScore;

		public int PreviousRunScore;
		
		public int SegmentsPassed;
		
		public static ScoreManager Instance
		{
			get; private set;
		}

		public void StartRun()
		{
			// Also copied in HandleRunEnd, so PreviousRunScore holds the last finished run's
			// score.
			PreviousRunScore = RunScore;
			SegmentsPassed = 0;
			RunScore = 0;
			// Listeners from an earlier run are detached here.
			RunScoreUpdated = null;
		}
		
		public void UpdateHighscore()
		{
			int highScore = GetHighscore();
			if (highScore < RunScore)
			{
				PlayerPrefs.SetInt(HighscorePrefKey, RunScore);
			}
			
		}

		public void AddToRunScore(int value)
		{
			RunScore += value;
			// The event carries the running total: at 40, AddToRunScore(5) sends 45.
			this.Raise(RunScoreUpdated, new IntArgs(RunScore));
		}

		public int GetHighscore()
		{
			return PlayerPrefs.GetInt(HighscorePrefKey);
		}

		public void HandleRunEnd()
		{
			UpdateHighscore();
			PreviousRunScore = RunScore;
		}

		public static void Initialize()
		{
			Log.Message("Initializing Score Manager");
			Instance = Instantiate(LoadResource.Perform<ScoreManager>("Data/Score"));

			// Seeding 0 means GetHighscore returns 0 before any run has finished.
			if (PlayerPrefs.HasKey(HighscorePrefKey) == false)
			{
				PlayerPrefs.SetInt(HighscorePrefKey, 0);
			}
		}
	}
}
