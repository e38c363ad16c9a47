/*
 * Turns pixel coordinates into screen fractions: (540,960) on a 1080x1920 screen gives (0.5,0.5).
 */
using UnityEngine;

namespace HyperCasualCore.Runtime.Extensions.Vector2Extensions {
	public static class Vector2ScreenExtensions {

		//------------------------------------------------------------------------
		public static Vector2 NormalizeToScreen (this Vector2 value) {

			value.x = value.x / Screen.width;
			value.y = value.y / Screen.height;

			return value;
		}
	}
}
