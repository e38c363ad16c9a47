/*
 * Singleton ScriptableObject holding tuning values: the level start offset, the snake speeds and a
 * random endless start offset. Initialize must run before Instance is read; it clones the
 * Data/Game-Design asset.
 */
using HyperCasualCore.Logging;
using SnakeVsColors.Runtime.Utilities.GameUtilities;
using UnityEngine;

namespace SnakeVsColors.Runtime.Data
{
	public class GameDesign : ScriptableObject
	{
		public static GameDesign Instance
		{
			get; private set;
		}
		public float LevelStartVerticalOffset;

		public SnakeSpeedInfo SnakeSpeed;

		public RandomRange EndlessStartVerticalOffset;

		public static void Initialize()
		{
			Log.Message("Initializing Game Design");
			Instance = Instantiate(LoadResource.Perform<GameDesign>("Data/Game-Design"));
		}
	}
}
