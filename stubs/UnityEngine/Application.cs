// Stand-in for UnityEngine.Application: the data folder under $HOME, the app's identity, quitting
// and opening URLs (logged).
using System;
using System.IO;

namespace UnityEngine {

	public static class Application {
		public static string companyName = "DefaultCompany";
		public static string productName = "Game";
		public static string bundleIdentifier = "com.DefaultCompany.Game";

		/// <summary>$HOME/.config/unity3d/company/product, as Unity keeps it on Linux; created when missing.</summary>
		public static string persistentDataPath {
			get {
				string home = Environment.GetEnvironmentVariable("HOME") ?? Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
				string path = Path.Combine(home, ".config", "unity3d", companyName, productName);
				Directory.CreateDirectory(path);
				return path;
			}
		}

		/// <summary>The host sees Engine.QuitRequested and ends the run.</summary>
		public static void Quit() {
			Engine.QuitRequested = true;
		}

		public static void OpenURL(string url) {
			Debug.Log("Application.OpenURL " + url);
		}
	}
}
