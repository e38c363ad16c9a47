/*
 * Serializable set of snake speeds with one field per SpeedType, looked up through GetSpeed. Only
 * Normal, Fast and Slow are mapped; any other SpeedType throws.
 */
using SnakeVsColors.Runtime.Enums;
using UnityEngine;

namespace SnakeVsColors.Runtime.Data
{
	[System.Serializable]
	public struct SnakeSpeedInfo
	{
		public float Normal;

		public float Fast;

		public float Slow;

		public float BaseIncrease;

		public float GetSpeed(SpeedType type)
		{
			switch (type)
			{
				case SpeedType.Normal: return Normal;
				case SpeedType.Fast: return Fast;
				case SpeedType.Slow:return Slow;
				default: throw new System.NotImplementedException("unknown snake speed type requested");
			}

		}
	}
}
