using UnityEngine;

namespace HyperCasualCore.Runtime.Extensions.RectTransformExtensions {
	public static class RectTransformResetExtensions {

		//------------------------------------------------------------------------
		public static RectTransform Reset (this RectTransform transform) {

			// Zero offsets put the edges exactly on the anchors. Anchors and pivot are left
			// unchanged.
			transform.offsetMin = new Vector2 (0f, 0f);
			transform.offsetMax = new Vector2 (0f, 0f);

			// (0,0,0,1) is the identity rotation.
			transform.localRotation = new Quaternion (0f, 0f, 0f, 1f);
			transform.localScale = new Vector3 (1f, 1f, 1f);

			return transform;
		}
	}
}
