/*
 * Sets or reads a transform's scale by ObjectSpace, and an unknown ObjectSpace throws
 * NotImplementedException.
 */
using UnityEngine;
using HyperCasualCore.Runtime.Enums;

namespace HyperCasualCore.Runtime.Extensions.TransformExtensions {
	public static class TransformScaleExtensions {

		//------------------------------------------------------------------------
		public static Transform SetScale (this Transform transform, Vector3 value, ObjectSpace space) {

			switch (space) {

			case ObjectSpace.Local:

				transform.localScale = value;
				break;

			case ObjectSpace.Global:
				break;

			default:

				throw new System.NotImplementedException ("unknown scale space requested");
			}

			return transform;
		}

		//------------------------------------------------------------------------
		public static Vector3 GetScale (this Transform transform, ObjectSpace space) {

			switch (space) {

			case ObjectSpace.Local:

				return transform.localScale;

			case ObjectSpace.Global:

				// lossyScale is the world scale worked out from the parent chain, and it can only
				// be approximate when the parents are rotated and scaled unevenly.
				return transform.lossyScale;
			}

			throw new System.NotImplementedException ("unknown scale space requested");
		}

	}
}
