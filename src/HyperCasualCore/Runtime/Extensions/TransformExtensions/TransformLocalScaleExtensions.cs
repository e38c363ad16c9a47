/*
 * Replaces chosen axes of a transform's local scale, which is relative to its parent. Each method
 * copies transform.localScale, overwrites the given axes and sends the result through
 * SetLocalScale to SetScale with Local. The copy is needed because localScale returns a struct, so
 * you cannot assign a single axis on it.
 */
using UnityEngine;
using HyperCasualCore.Runtime.Enums;

namespace HyperCasualCore.Runtime.Extensions.TransformExtensions {
	public static class TransformLocalScaleExtensions {

		//------------------------------------------------------------------------
		public static Transform SetLocalScaleYZ (this Transform transform, float y, float z) {

			// Only X stays as it was: at (1,1,1), y=2 and z=3 give (1,2,3).
			Vector3 localScale = transform.localScale;
			localScale.y = y;
			localScale.z = z;

			return transform.SetLocalScale (localScale);
		}

		//------------------------------------------------------------------------
		public static Transform SetLocalScaleXZ (this Transform transform, float x, float z) {

			Vector3 localScale = transform.localScale;
			localScale.x = x;
			localScale.z = z;

			return transform.SetLocalScale (localScale);
		}

		//------------------------------------------------------------------------
		public static Transform SetLocalScaleXY (this Transform transform, float x, float y) {

			Vector3 localScale = transform.localScale;
			localScale.x = x;
			localScale.y = y;

			return transform.SetLocalScale (localScale);
		}

		//------------------------------------------------------------------------
		public static Transform SetLocalScaleX (this Transform transform, float value) {

			// At (2,2,2), a value of 0.5 gives (0.5,2,2).
			Vector3 localScale = transform.localScale;
			localScale.x = value;

			return transform.SetLocalScale (localScale);
		}

		//------------------------------------------------------------------------
		public static Transform SetLocalScaleY (this Transform transform, float value) {

			Vector3 localScale = transform.localScale;
			localScale.y = value;

			return transform.SetLocalScale (localScale);
		}

		//------------------------------------------------------------------------
		public static Transform SetLocalScaleZ (this Transform transform, float value) {

			Vector3 localScale = transform.localScale;
			localScale.z = value;

			return transform.SetLocalScale (localScale);
		}

		//------------------------------------------------------------------------
		public static Transform SetLocalScale (this Transform transform, Vector3 value) {

			// This goes through the shared space switch, which writes localScale in the Local
			// case.
			return transform.SetScale (value, ObjectSpace.Local);
		}
	}
}
