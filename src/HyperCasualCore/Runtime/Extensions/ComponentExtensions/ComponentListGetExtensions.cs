/*
 * Maps a sequence of components to a list holding each item's component of type T, with one entry
 * per input item.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace HyperCasualCore.Runtime.Extensions.ComponentExtensions {

	public static class ComponentListGetExtensions {

		public static List<T> GetComponent<T> (this IEnumerable list) where T : Component {
			return
				list
				.Cast<Component > ()
				.Select (item => item.GetComponent<T> ())
			.ToList ();
		}
	}

}
