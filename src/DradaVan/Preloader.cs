/*
 * Shows and hides the Android native preloader, passing the optional title and message straight
 * through.
 */
using UnityEngine;

namespace DradaVan {
	public static class Preloader {
		public static void ShowPreloader(string title = "", string message = "") {
			AndroidNativeUtility.ShowPreloader (title, message);
		}

		public static void HidePreloader() {
			AndroidNativeUtility.HidePreloader ();
		}
	}
}
