/*
 * Singleton ScriptableObject that tracks the current level index and persists it in PlayerPrefs,
 * together with the highest index reached. Initialize clones the Data/Level-Map asset, seeds both
 * keys with 0 when they are absent, and restores LevelIndex from the saved value. LevelIndex maps
 * to scene names such as Level-01, and LoadCurrentLevel shows the black screen before loading that
 * scene alone.
 */
using HyperCasualCore.Logging;
using SnakeVsColors.Runtime.Components.CameraComponents;
using SnakeVsColors.Runtime.Utilities.GameUtilities;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace SnakeVsColors.Runtime.Data
{
	public class LevelMap : ScriptableObject
	{
		public const string CurrentLevelKey   = "current_level";
		public const string HighestLevelKey   = "highest_reached";

		public static LevelMap Instance
		{
			get; private set;
		}

		public int LevelIndex;

		public int LevelCount;

		public string CurrentLevel
		{
			get
			{
				return GenerateCurrentLevelName();
			}
		}

		public int GetHighestLevelReached()
		{
			// Initialize seeds this key, so it reads 0 before any progress has been made.
			return PlayerPrefs.GetInt(HighestLevelKey);
		}

		public void SetLevelIndex(int value)
		{
			LevelIndex = value;
			// Unlike IncrementLevelIndex, this neither wraps the value nor updates the highest
			// level reached.
			PlayerPrefs.SetInt(CurrentLevelKey, LevelIndex);
		}

		public void IncrementLevelIndex()
		{
			LevelIndex++;
			// Wraps to 0 after the last level: with LevelCount 5, index 4 becomes 0, and since the
			// record compares the wrapped value it is not lowered.
			LevelIndex = LevelIndex >= LevelCount ? 0 : LevelIndex;
			SetHighestLevelReached();
			PlayerPrefs.SetInt(CurrentLevelKey, LevelIndex);
		}

		public void LoadCurrentLevel()
		{
			Log.Message("Loading Level::{0}", CurrentLevel);

			BlackScreenCamera.Show();
			SceneManager.LoadScene(CurrentLevel);
		}

		public static void Initialize()
		{
			Log.Message("Level Map::Initializing");

			Instance = Instantiate(LoadResource.Perform<LevelMap>("Data/Level-Map"));

			if (PlayerPrefs.HasKey(CurrentLevelKey) == false)
			{
				PlayerPrefs.SetInt(CurrentLevelKey, 0);
			}
			if (PlayerPrefs.HasKey(HighestLevelKey) == false)
			{
				PlayerPrefs.SetInt(HighestLevelKey, 0);
			}


			// Restores progress from the previous session, overriding the index stored in the
			// asset.
			Instance.LevelIndex = PlayerPrefs.GetInt(CurrentLevelKey);
		}

		private string GenerateCurrentLevelName()
		{
			var value   = LevelIndex + 1;
			// One-digit numbers are zero-padded: index 0 gives Level-01 and index 11 gives
			// Level-12.
			var suffix  = value >= 10 ? value.ToString() : string.Format("0{0}", value);

			return string.Format("Level-{0}", suffix);
		}

		private void SetHighestLevelReached()
		{
			var highest = GetHighestLevelReached();

			// Only a strictly higher index is written.
			if (highest < LevelIndex)
			{
				PlayerPrefs.SetInt(HighestLevelKey, LevelIndex);
			}
		}
	}
}
