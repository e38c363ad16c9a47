/*
 * Random helpers for List, built on UnityEngine.Random and its shared global state. PopRandom is
 * the base for GetRandomClone, and GetRandomIndexList in turn uses GetRandomClone. The Pop methods
 * change the list they are given, while the clone methods work on a copy.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace HyperCasualCore.Runtime.Extensions.ListExtensions {
	public static class ListRandomExtensions {

		//------------------------------------------------------------------------
		public static List<int> GetRandomIndexList<T> (this List<T> list) {
			//Creating new list
			List<int> indices = new List<int> (list.Count);

			//Fillin all index values
			for (int i = 0; i < list.Count; i++) {

				// For a list of 3 this gives [0,1,2], which the shuffle might return as [2,0,1].
				indices.Add (i);
			}
			//Sort indices randomly
			return indices.GetRandomClone ();
		}

		//------------------------------------------------------------------------
		public static List<T> GetRandomClone<T> (this List<T> list) {
			// Random.Range with ints leaves out the upper bound, so each draw picks evenly from
			// the items still left, which yields a uniform permutation; RemoveAt makes this O(n²).
			List<T> random = new List<T> (list.Count);

			// The copy is the one emptied, so the caller's list stays whole.
			List<T> source = list.ToList ();

			while (source.Count > 0) {
				random.Add (source.PopRandom ());
			}

			return random;
		}

		//------------------------------------------------------------------------
		public static List<T> InsertRandom<T> (this List<T> list, T item) {
			// Adding 1 to the count lets the item land after the last element; an empty list
			// always gets index 0.
			int pivot = Random.Range (0, list.Count + 1);

			list.Insert (pivot, item);

			return list;
		}

		//------------------------------------------------------------------------
		public static T PopLast<T> (this List<T> list) {
			// An empty list gives index -1, and the indexer then throws
			// ArgumentOutOfRangeException.
			int index = list.Count - 1;
			T last = list [index];

			list.RemoveAt (index);

			return last;
		}

		//------------------------------------------------------------------------
		public static T PopFirst<T> (this List<T> list) {
			// Throws ArgumentOutOfRangeException when the list is empty.
			T first = list [0];

			list.RemoveAt (0);

			return first;
		}

		//------------------------------------------------------------------------
		public static T PopRandom<T> (this List<T> list) {
			// On an empty list Random.Range(0, 0) returns 0, so the indexer throws.
			int index = Random.Range (0, list.Count);
			T item = list [index];

			list.RemoveAt (index);

			return item;
		}

		//------------------------------------------------------------------------
		public static int GetRandomIndexWithPool<T> (this List<T> list) {
			int index = -1;

			for (int i = 0; i < 100; i++) {
				index = Random.Range (0, list.Count);
			}
			return index;
		}

		//------------------------------------------------------------------------
		public static int GetRandomIndex<T> (this List<T> list) {
			// Returns 0 for an empty list, which is not a valid index.
			return Random.Range (0, list.Count);
		}

		//------------------------------------------------------------------------
		public static T GetRandom<T> (this List<T> list) {
			int index = Random.Range (0, list.Count);
			return list [index];
		}

	}
}
