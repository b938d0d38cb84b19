// Stand-in for the Facebook SDK for Unity (Facebook.Unity): FB.Init, IsInitialized, ActivateApp,
// LogPurchase and ShareLink. Nothing reaches Facebook; each call is logged
// (Debug.Log). Init completes at once. A share has no signed-in user to post it, so its callback
// gets a cancelled result.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity {
	public delegate void InitDelegate ();
	public delegate void HideUnityDelegate (bool isUnityShown);
	public delegate void FacebookDelegate<T> (T result) where T : IResult;

	public interface IResult {
		string Error { get; }
		bool Cancelled { get; }
	}

	public interface IShareResult : IResult {
	}

	class ShareResult : IShareResult {
		public string Error { get { return null; } }
		public bool Cancelled { get { return true; } }
	}

	public static class FB {
		public static bool IsInitialized { get; private set; }

		public static void Init (InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null) {
			IsInitialized = true;
			Debug.Log("FB\tInit");
			if (onInitComplete != null) onInitComplete();
		}

		public static void ActivateApp () {
			Debug.Log("FB\tActivateApp");
		}

		public static void LogPurchase (float logPurchase, string currency = null, Dictionary<string, object> parameters = null) {
			Debug.Log("FB\tLogPurchase\t" + logPurchase.ToString(System.Globalization.CultureInfo.InvariantCulture) + "\t" + currency);
		}

		public static void ShareLink (Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null) {
			Debug.Log("FB\tShareLink\t" + contentURL + "\t" + contentTitle + "\t" + contentDescription + "\t" + photoURL + "\tcancelled (no signed-in user)");
			if (callback != null) callback(new ShareResult());
		}
	}
}
