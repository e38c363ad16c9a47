/*
 * Sets or reads a transform's position in local space, relative to the parent, or in world space,
 * chosen by ObjectSpace. ObjectSpace values outside Local and Global throw
 * NotImplementedException.
 */
using UnityEngine;
using HyperCasualCore.Runtime.Enums;

namespace HyperCasualCore.Runtime.Extensions.TransformExtensions {
	public static class TransformPositionExtensions {

		//------------------------------------------------------------------------
		public static Transform SetPosition (this Transform transform, Vector3 value, ObjectSpace space) {

			switch (space) {

			case ObjectSpace.Local:

				// With no parent, local and world position are the same.
				transform.localPosition = value;
				break;

			case ObjectSpace.Global:

				transform.position = value;
				break;

			default:

				throw new System.NotImplementedException ("unknown position space requested");
			}

			return transform;
		}

		//------------------------------------------------------------------------
		public static Vector3 GetPosition (this Transform transform, ObjectSpace space) {

			switch (space) {

			case ObjectSpace.Local:

				return transform.localPosition;

			case ObjectSpace.Global:

				return transform.position;
			}

			throw new System.NotImplementedException ("unknown position space requested");
		}

	}
}
