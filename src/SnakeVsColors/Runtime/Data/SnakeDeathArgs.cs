/*
 * Event arguments for a snake death, carrying a Solid that LevelDriver stores as SnakeKiller.
 */
using SnakeVsColors.Runtime.Components.CollisionComponents;
using System;
using UnityEngine;

namespace SnakeVsColors.Runtime.Data
{
	public class SnakeDeathArgs : EventArgs
	{
		public readonly Solid Obstacle;

		public SnakeDeathArgs(Solid obstacle)
		{
			Obstacle = obstacle;
		}
	}
}
