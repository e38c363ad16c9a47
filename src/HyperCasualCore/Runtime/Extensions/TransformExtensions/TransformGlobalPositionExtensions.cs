/*
 * Moves a transform in world space, either by adding an offset or by replacing chosen axes of its
 * world position. The Set methods change a copy of transform.position and send it through
 * SetGlobalPosition to SetPosition with Global. The Add methods write transform.position directly.
 * World coordinates ignore the parent chain, so the parent's scale and rotation do not change the
 * result.
 */
using UnityEngine;
using HyperCasualCore.Runtime.Enums;

namespace HyperCasualCore.Runtime.Extensions.TransformExtensions {
	public static class TransformGlobalPositionExtensions {

		//------------------------------------------------------------------------
		public static Transform AddGlobalPosition (this Transform transform, Vector3 value) {

			// transform.position returns a copy, so you cannot assign to a single axis in place;
			// the vector has to be changed and written back whole.
			Vector3 position = transform.position;
			position = position + value;
			transform.position = position;

			return transform;
		}

		//------------------------------------------------------------------------
		public static Transform AddGlobalPositionY (this Transform transform, float value) {

			Vector3 position = transform.position;
			// At (1,2,3), a value of 0.5 gives (1,2.5,3).
			position.y += value;
			transform.position = position;

			return transform;
		}
		//------------------------------------------------------------------------
		public static Transform SetGlobalPositionYZ (this Transform transform, float y, float z) {

			// The X axis keeps its current world value: at (1,2,3), Y=5 and Z=0 give (1,5,0).
			Vector3 position = transform.position;
			position.y = y;
			position.z = z;

			return transform.SetGlobalPosition (position);
		}

		//------------------------------------------------------------------------
		public static Transform SetGlobalPositionXZ (this Transform transform, float x, float z) {

			Vector3 position = transform.position;
			position.x = x;
			position.z = z;

			return transform.SetGlobalPosition (position);
		}

		//------------------------------------------------------------------------
		public static Transform SetGlobalPositionXY (this Transform transform, float x, float y) {

			Vector3 position = transform.position;
			position.x = x;
			position.y = y;

			return transform.SetGlobalPosition (position);
		}

		//------------------------------------------------------------------------
		public static Transform SetGlobalPositionX (this Transform transform, float value) {

			Vector3 position = transform.position;
			position.x = value;

			return transform.SetGlobalPosition (position);
		}

		//------------------------------------------------------------------------
		public static Transform SetGlobalPositionY (this Transform transform, float value) {

			Vector3 position = transform.position;
			position.y = value;

			return transform.SetGlobalPosition (position);
		}

		//------------------------------------------------------------------------
		public static Transform SetGlobalPositionZ (this Transform transform, float value) {

			Vector3 position = transform.position;
			// At (1,2,3), a value of 7 gives (1,2,7).
			position.z = value;

			return transform.SetGlobalPosition (position);
		}

		//------------------------------------------------------------------------
		public static Transform SetGlobalPosition (this Transform transform, Vector3 value) {

			return transform.SetPosition (value, ObjectSpace.Global);
		}
	}
}
