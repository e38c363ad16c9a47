/*
 * Serializable base value with a symmetric random spread around it.
 */
namespace SnakeVsColors.Runtime.Data
{
	[System.Serializable]
	public struct RandomRange
	{
		public float Base;

		public float Range;

		public RandomRange(float value, float range)
		{
			Base = value;
			Range = range;
		}

		public float GetMinimum()
		{
			return Base - Range;
		}

		public float GetValue()
		{
			// The offset is drawn from -Range to Range: Base 10 with Range 2 gives values from 8
			// to 12, and GetMinimum returns 8.
			var interval = new Interval(-Range, Range);
			var offset = interval.GetRandom();

			return Base + offset;
		}
	}
}
