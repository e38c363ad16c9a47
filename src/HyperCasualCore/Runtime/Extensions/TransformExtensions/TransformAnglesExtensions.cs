/*
 * Sets or reads a transform's Euler angles in local or world space, chosen by ObjectSpace; any
 * other value throws NotImplementedException. Unity stores a quaternion, so reading back can give
 * an equal rotation in a different form, such as -90 coming back as 270.
 */
using UnityEngine;
using HyperCasualCore.Runtime.Enums;

namespace HyperCasualCore.Runtime.Extensions.TransformExtensions {
	public static class TransformAnglesExtensions {

		//------------------------------------------------------------------------
		public static Transform SetAngles (this Transform transform, Vector3 value, ObjectSpace space) {

			switch (space) {

			case ObjectSpace.Local:

				transform.localEulerAngles = value;
				break;

			case ObjectSpace.Global:

				transform.eulerAngles = value;
				break;

			default:

				throw new System.NotImplementedException ("unknown angle space requested");
			}

			return transform;
		}

		//------------------------------------------------------------------------
		public static Vector3 GetAngles (this Transform transform, ObjectSpace space) {

			switch (space) {

			case ObjectSpace.Local:

				return transform.localEulerAngles;

			case ObjectSpace.Global:

				return transform.eulerAngles;
			}

			throw new System.NotImplementedException ("unknown angle space requested");
		}

	}
}
