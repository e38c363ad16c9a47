/*
 * Calls an event delegate with the given sender only when it has subscribers, so callers can raise
 * an event without checking for null first.
 */
using UnityEngine;
using System;

namespace HyperCasualCore.Runtime.Extensions.ObjectExtensions {
	public static class ObjectEventExtensions {

		//------------------------------------------------------------------------
		public static void Raise<T>(this object sender, EventHandler<T> handler, T args) where T : EventArgs {

			if (handler != null) {
				handler(sender, args);
			}
		}

		//------------------------------------------------------------------------
		public static void Raise(this object sender, EventHandler handler) {

			if (handler != null) {
				handler(sender, null);
			}
		}

	}
}
