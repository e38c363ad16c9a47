/*
 * Serializable float range that supports random sampling, clamping and scaling.
 */
using UnityEngine;

namespace SnakeVsColors.Runtime.Data
{
	[System.Serializable]
	public struct Interval
	{
		public float Min;

		public float Max;

		public Interval(float min, float max)
		{
			Min = min;
			Max = max;
		}

		public float GetRandom()
		{
			// Unity's float Random.Range can return either end of the range.
			return Random.Range(Min, Max);
		}

		public float GetWrapped(float value)
		{
			// Clamps to the range: with Min 0 and Max 10, an input of 12 gives 10 and -3 gives 0.
			return value < Min ? Min : value > Max ? Max : value;
		}

		public static Interval operator*(Interval lhs, float rhs)
		{
			// Both ends are scaled, so 2..4 times 3 gives 6..12, and a negative factor swaps their
			// order.
			return new Interval(lhs.Min * rhs, lhs.Max * rhs);
		}
	}
}
