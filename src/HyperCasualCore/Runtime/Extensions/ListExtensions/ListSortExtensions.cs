/*
 * Sorting helpers that use the default comparer; GetSortedClone sorts a copy, and SortList sorts
 * in place and returns the list.
 */
using System.Collections.Generic;
using System.Linq;

namespace HyperCasualCore.Runtime.Extensions.ListExtensions {

	public static class ListSortExtensions {

		//------------------------------------------------------------------------
		public static List<T> GetSortedClone<T>(this List<T> list) {

			List<T> source = list.ToList ();

			return source.SortList ();
		}

		//------------------------------------------------------------------------
		public static List<T> SortList<T>(this List<T> list) {

			// Throws InvalidOperationException when T has no default ordering, and the sort is not
			// stable.
			list.Sort ();

			return list;
		}
	}
}
