/*
 * Makes a RectTransform fill its anchor area exactly, with no rotation and unit scale; the anchors
 * and pivot stay as they are.
 */
using UnityEngine;

namespace HyperCasualCore.Runtime.Extensions.RectTransformExtensions {
	public static class RectTransformResetExtensions {

		//------------------------------------------------------------------------
		public static RectTransform Reset (this RectTransform transform) {

			transform.offsetMin = Vector2.zero;
			transform.offsetMax = Vector2.zero;

			transform.localRotation = Quaternion.identity;
			transform.localScale = Vector3.one;

			return transform;
		}
	}
}
