/*
 * Fluent setters for components and 2D colliders: each one changes a single setting and returns
 * the same instance, typed as T, so calls can be chained.
 */
using UnityEngine;

namespace HyperCasualCore.Runtime.Extensions.ComponentExtensions {
	public static class ComponentSetExtensions {

		//------------------------------------------------------------------------
		public static T SetIsTrigger<T> (this T collider, bool value) where T : Collider2D {

			collider.isTrigger = value;

			return collider;
		}

		//------------------------------------------------------------------------
		public static T SetActive<T> (this T component, bool value) where T : Component {

			// This acts on the whole GameObject, so all its components and children are switched
			// on or off, not just this one.
			component.gameObject.SetActive (value);

			return component;
		}

		//------------------------------------------------------------------------
		public static T SetParent<T> (this T component, Transform parent) where T : Component {

			// Assigning transform.parent keeps the world position, so local values are recomputed
			// against the new parent.
			component.transform.parent = parent;

			return component;
		}

		//------------------------------------------------------------------------
		public static T SetFlags<T> (this T component, HideFlags value) where T : Component {

			// Only this component's flags change; the GameObject's own hideFlags stay as they
			// were.
			component.hideFlags = value;

			return component;
		}

		//------------------------------------------------------------------------
		public static T SetName<T> (this T component, string value) where T : Component {

			// A component's name is its GameObject's name, so this renames the GameObject.
			component.name = value;

			return component;
		}

	}
}
