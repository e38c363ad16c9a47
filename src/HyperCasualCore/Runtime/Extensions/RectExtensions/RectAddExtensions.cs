/*
 * Adds an offset to a Rect's size, position or a single edge value. Rect is a struct, so each
 * method changes its own copy, and callers must use the returned value.
 */
using UnityEngine;

namespace HyperCasualCore.Runtime.Extensions.RectExtensions {
	public static class RectAddExtensions {

		//------------------------------------------------------------------------
		public static Rect AddSize (this Rect rect, Vector2 value) {

			// Grows the rect from its fixed minimum corner: (0,0,10,5) plus (2,3) gives
			// (0,0,12,8).
			rect.size += value;

			return rect;
		}

		//------------------------------------------------------------------------
		public static Rect AddPosition (this Rect rect, Vector2 value) {

			// Moves the rect while keeping its size.
			rect.position += value;

			return rect;
		}

		//------------------------------------------------------------------------
		public static Rect AddHeight (this Rect rect, float value) {

			rect.height += value;

			return rect;
		}

		//------------------------------------------------------------------------
		public static Rect AddWidth (this Rect rect, float value) {

			rect.width += value;

			return rect;
		}

		//------------------------------------------------------------------------
		public static Rect AddY (this Rect rect, float value) {

			// Moves the rect vertically; the height stays the same, so yMax shifts too.
			rect.y += value;

			return rect;
		}

		//------------------------------------------------------------------------
		public static Rect AddX (this Rect rect, float value) {

			rect.x += value;

			return rect;
		}

	}
}
