/*
 * Serializable record holding an achievement id plus the urlGP and urlIOS strings.
 */
using System;

namespace SnakeVsColors.Runtime.Components.InterfaceComponents
{
	[System.Serializable]
	public class AchivementData
	{
		public string id;
		public string urlGP;
		public string urlIOS;
	
	}
}
