/*
 * Event arguments carrying one read-only int, used by ScoreManager for run score updates.
 */
using System;

namespace SnakeVsColors.Runtime.Data
{
	public class IntArgs : EventArgs
	{
		public readonly int Value;

		public IntArgs(int value)
		{
			Value = value;
		}
	}
}
