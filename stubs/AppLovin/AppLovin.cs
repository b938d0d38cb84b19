// Stand-in for the AppLovin Unity plugin (class AppLovin): rewarded videos. Nothing is shown; the
// stand-in logs what it does. A load finishes on the next frame (ready, "LOADEDREWARDED"; or,
// before InitializeSdk, "LOADREWARDEDFAILED"). A shown video plays to its end on the next frame:
// "DISPLAYEDREWARDED", "REWARDAPPROVEDINFO|1|<currency>" (an amount above 0: watched to the end),
// then "HIDDENREWARDED". Events go, as in the plugin, by SendMessage("onAppLovinEventReceived", event)
// to the listener object named in SetUnityAdListener.
using System.Collections.Generic;
using UnityEngine;

public class AppLovin {
	public static string RewardCurrency = "coins";

	static bool _initialized, _loading, _ready;
	static string _listener;
	static readonly Queue<string> _events = new Queue<string>();
	static AppLovinRunner _runner;

	/// <summary>Starts the SDK afresh: no video loaded, nothing pending.</summary>
	public static void InitializeSdk () {
		_initialized = true;
		_ready = _loading = false;
		_events.Clear();
		Debug.Log("AppLovin\tInitializeSdk");
	}

	public static void SetUnityAdListener (string gameObjectName) {
		_listener = gameObjectName;
		Debug.Log("AppLovin\tSetUnityAdListener " + gameObjectName);
	}

	public static void LoadRewardedInterstitial () {
		Debug.Log("AppLovin\tLoadRewardedInterstitial");
		if (_ready || _loading) return;
		_loading = true;
		Later(null);
	}

	public static bool IsIncentInterstitialReady () {
		return _ready;
	}

	public static void ShowRewardedInterstitial () {
		if (!_ready) {
			Debug.Log("AppLovin\tShowRewardedInterstitial: no video ready");
			return;
		}
		_ready = false;
		Debug.Log("AppLovin\tShowRewardedInterstitial: the video plays to its end");
		Later("DISPLAYEDREWARDED");
		Later("REWARDAPPROVEDINFO|1|" + RewardCurrency);
		Later("HIDDENREWARDED");
	}

	// Queues an event for the next frame; null stands for the end of the pending load.
	static void Later (string ev) {
		_events.Enqueue(ev);
		if (_runner == null) _runner = new GameObject("AppLovinRunner").AddComponent<AppLovinRunner>();
	}

	internal static void RunQueued () {
		int n = _events.Count;
		for (int i = 0; i < n; i++) {
			string ev = _events.Dequeue();
			if (ev == null) {
				if (!_loading) continue;
				_loading = false;
				_ready = _initialized;
				ev = _ready ? "LOADEDREWARDED" : "LOADREWARDEDFAILED";
			}
			Send(ev);
		}
	}

	static void Send (string ev) {
		GameObject target = _listener == null ? null : GameObject.Find(_listener);
		Debug.Log("AppLovin\tevent " + ev + (target == null ? " (no listener)" : " to " + _listener));
		if (target != null) target.SendMessage("onAppLovinEventReceived", ev);
	}
}

/// <summary>Delivers the plugin's queued events on the frame after they were raised.</summary>
public class AppLovinRunner : MonoBehaviour {
	void Update () {
		AppLovin.RunQueued();
	}
}
