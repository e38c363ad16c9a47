/*
 * Destroys every component of type T found on a component's GameObject, or on it and its children,
 * and returns the starting component so calls can be chained.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace HyperCasualCore.Runtime.Extensions.ComponentExtensions {
	public static class ComponentRemoveExtensions {

		//------------------------------------------------------------------------
		public static Component RemoveComponentsInChildren<T> (this Component component) where T : Component {
			
			// GetComponentsInChildren also includes the component's own GameObject, and by default
			// it skips inactive children.
			List<T> components = component.GetComponentsInChildren<T> ().ToList ();

			for (int i = 0; i < components.Count; i++) {
				// Unity runs Destroy at the end of the frame, so the components can still be found
				// until then.
				Object.Destroy (components [i]);
			}

			return component;
		}

		//------------------------------------------------------------------------
		public static Component RemoveComponents<T> (this Component component) where T : Component {
			
			List<T> components = component.GetComponents<T> ().ToList ();

			for (int i = 0; i < components.Count; i++) {
				Object.Destroy (components [i]);
			}

			return component;
		}



	}

}
