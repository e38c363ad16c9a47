/*
 * Sets a GameObject's layer by layer name, either on that object alone or on it and the
 * descendants found through their transforms.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

namespace HyperCasualCore.Runtime.Extensions.EntityExtensions {
	public static class EntitySetExtensions {

		//------------------------------------------------------------------------
		public static GameObject SetLayerRecursive (this GameObject entity, string layer_name) {
			// Includes the root and, by default, only active descendants.
			List<Transform> transforms = entity.GetComponentsInChildren<Transform> ().ToList ();

			for (int i = 0; i < transforms.Count; i++) {
				transforms [i].gameObject.SetLayer (layer_name);
			}

			return entity;
		}

		//------------------------------------------------------------------------
		public static GameObject SetLayer (this GameObject entity, string layer_name) {
			// NameToLayer returns -1 when no layer has that name.
			entity.layer = LayerMask.NameToLayer (layer_name);

			return entity;
		}
	}
}
