/*
 * Replaces a Rect's size, position or a single value. Rect is a struct, so the changes land on a
 * copy that is returned, and a call with no assignment has no effect.
 */
using UnityEngine;

namespace HyperCasualCore.Runtime.Extensions.RectExtensions {
	public static class RectSetExtensions {

		//------------------------------------------------------------------------
		public static Rect SetSize (this Rect rect, Vector2 value) {

			// Keeps x and y and moves xMax and yMax.
			rect.size = value;

			return rect;
		}

		//------------------------------------------------------------------------
		public static Rect SetPosition (this Rect rect, Vector2 value) {

			rect.position = value;

			return rect;
		}

		//------------------------------------------------------------------------
		public static Rect SetHeight (this Rect rect, float value) {

			rect.height = value;

			return rect;
		}

		//------------------------------------------------------------------------
		public static Rect SetWidth (this Rect rect, float value) {

			rect.width = value;

			return rect;
		}

		//------------------------------------------------------------------------
		public static Rect SetY (this Rect rect, float value) {

			// The rect moves and the height is kept: y=4 on (0,0,10,5) gives (0,4,10,5).
			rect.y = value;

			return rect;
		}

		//------------------------------------------------------------------------
		public static Rect SetX (this Rect rect, float value) {

			rect.x = value;

			return rect;
		}
	}
}
