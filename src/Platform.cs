/*
 * Opens the Android store page for this app's bundle identifier.
 */
using UnityEngine;

public class Platform {
	public static void RateApp() {
		var id = Application.bundleIdentifier;
		Application.OpenURL("market://details?id=" + id + "/");
	}
}
