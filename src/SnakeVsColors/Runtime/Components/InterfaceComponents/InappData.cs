/*
 * Serializable record of three strings, id, iapIdIOS and iapIdGP, filled through Unity
 * serialization.
 */
using System;

namespace SnakeVsColors.Runtime.Components.InterfaceComponents
{
	[System.Serializable]
	public class InappData
	{
		public string id;
		public string iapIdIOS;
		public string iapIdGP;
	}
}
