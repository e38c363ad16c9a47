/*
 * Replaces chosen world-space Euler axes while keeping the others. Each method reads
 * transform.eulerAngles, overwrites the given components and sends the result through
 * SetGlobalAngles to SetAngles with Global.
 */
using UnityEngine;
using HyperCasualCore.Runtime.Enums;

namespace HyperCasualCore.Runtime.Extensions.TransformExtensions {
	public static class TransformGlobalAnglesExtensions {

		//------------------------------------------------------------------------
		public static Transform SetGlobalAnglesYZ (this Transform transform, float y, float z) {

			// The kept axes come from reading back the stored rotation, which can be a different
			// but equal triple from the last one written. With (10,20,30), setting Y and Z to 90
			// and 0 gives (10,90,0).
			Vector3 angles = transform.eulerAngles;
			angles.y = y;
			angles.z = z;

			return transform.SetGlobalAngles (angles);
		}

		//------------------------------------------------------------------------
		public static Transform SetGlobalAnglesXZ (this Transform transform, float x, float z) {

			Vector3 angles = transform.eulerAngles;
			angles.x = x;
			angles.z = z;

			return transform.SetGlobalAngles (angles);
		}

		//------------------------------------------------------------------------
		public static Transform SetGlobalAnglesXY (this Transform transform, float x, float y) {

			Vector3 angles = transform.eulerAngles;
			angles.x = x;
			angles.y = y;

			return transform.SetGlobalAngles (angles);
		}

		//------------------------------------------------------------------------
		public static Transform SetGlobalAnglesX (this Transform transform, float value) {

			Vector3 angles = transform.eulerAngles;
			angles.x = value;

			return transform.SetGlobalAngles (angles);
		}

		//------------------------------------------------------------------------
		public static Transform SetGlobalAnglesY (this Transform transform, float value) {

			Vector3 angles = transform.eulerAngles;
			angles.y = value;

			return transform.SetGlobalAngles (angles);
		}

		//------------------------------------------------------------------------
		public static Transform SetGlobalAnglesZ (this Transform transform, float value) {

			Vector3 angles = transform.eulerAngles;
			angles.z = value;

			return transform.SetGlobalAngles (angles);
		}

		//------------------------------------------------------------------------
		public static Transform SetGlobalAngles (this Transform transform, Vector3 value) {

			// Routing through SetAngles means a single switch handles the world and local cases.
			return transform.SetAngles (value, ObjectSpace.Global);
		}
	}
}
