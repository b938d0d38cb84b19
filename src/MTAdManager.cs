/*
 * Wraps AppLovin rewarded video. Start initializes the SDK, registers this GameObject's name so
 * that SDK events arrive at onAppLovinEventReceived, and preloads an ad. PlayRewardVideo stores
 * the caller's listener, source and items, and shows an ad only when no listener is pending and an
 * ad is ready. The reward event reports success or failure to that listener and clears it;
 * load-failure and hidden events trigger another load.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class MTAdManager : MonoBehaviour {

	private MTAdManagerRewardListener _currListener;

	private VideoAdSourceVia _currVideoAdSourceVia;

	private List<SystemItem> _currItems;

	private VideoAdSupplierType _currVideoAdSupplierType;

	// Use this for initialization
	void Start () {
		InitApplovin ();
	}

	void InitApplovin() {
		Debug.Log ("InitApplovin" + "\t" + gameObject.name);
		AppLovin.InitializeSdk ();
		AppLovin.SetUnityAdListener (gameObject.name);
		AppLovin.LoadRewardedInterstitial ();

	}

	void onAppLovinEventReceived( string ev )
	{
		Debug.Log ("onAppLovinEventReceived" + "\t" + "ev=" + ev);

		// The second '|'-separated field is parsed with the invariant culture as the reward
		// amount; a value above zero counts as success.
		if (ev.Contains ("REWARDAPPROVEDINFO")) {
			string[] arr = ev.Split ('|');
			double amount = double.Parse (arr [1], CultureInfo.InvariantCulture);

			if (_currListener != null) {
				if (amount > 0) {
					Tracker.Instance.TrackVideoAd( _currVideoAdSupplierType, VideoAdAction.SuccessPlay, _currVideoAdSourceVia, _currItems);
					_currListener.OnRewardFinished (true);
				} else {
					Tracker.Instance.TrackVideoAd( _currVideoAdSupplierType, VideoAdAction.BreakPlay, _currVideoAdSourceVia, _currItems);
					_currListener.OnRewardFinished (false);
				}

				// Clearing the listener lets the next PlayRewardVideo call be accepted.
				_currListener = null;
			}
				

		} else if (ev.Contains ("LOADEDREWARDED")) {

		} else if (ev.Contains ("LOADREWARDEDFAILED")) {
			// The failure is tracked with the source and items of the most recent request.
			Tracker.Instance.TrackVideoAd( _currVideoAdSupplierType, VideoAdAction.FailedPlay, _currVideoAdSourceVia, _currItems);
			AppLovin.LoadRewardedInterstitial ();
		} else if (ev.Contains ("HIDDENREWARDED")) {
			// A video closed with no reward event frees the slot for the next request too.
			_currListener = null;
			AppLovin.LoadRewardedInterstitial ();
		}
	}

	public bool PlayRewardVideo(MTAdManagerRewardListener listener, VideoAdSourceVia videoAdSourceVia, List<SystemItem> items) {
		// ClickPlay is tracked on every call, including calls where no ad is shown.
		Tracker.Instance.TrackVideoAd( _currVideoAdSupplierType, VideoAdAction.ClickPlay, videoAdSourceVia, items);
		if (_currListener == null && AppLovin.IsIncentInterstitialReady ()) {
			_currListener = listener;
			_currVideoAdSourceVia = videoAdSourceVia;
			_currItems = items;
			AppLovin.ShowRewardedInterstitial();
			return true;
		}
		return false;
	}

	public bool PlayRewardVideoOrShowNotice(MTAdManagerRewardListener listener, VideoAdSourceVia videoAdSourceVia, SystemItem item) {
		List<SystemItem> items = new List<SystemItem> ();
		// A null item becomes an empty list.
		if (item != null) {
			items.Add (item);
		}
		return PlayRewardVideoOrShowNotice (listener, videoAdSourceVia, items);
	}

	public bool PlayRewardVideoOrShowNotice(MTAdManagerRewardListener listener, VideoAdSourceVia videoAdSourceVia, List<SystemItem> items) {
		bool play = PlayRewardVideo (listener, videoAdSourceVia, items);
		if (!play) {
			// When no ad plays, a localized notice is shown and false is returned.
			GameController.ShowMessage( LangConfig.Instance.Get ("msg.title.notice"), LangConfig.Instance.Get ("msg.noads"), null);
		}
		return play;
	}

	public bool HasRewardVideoReady() {
		return AppLovin.IsIncentInterstitialReady ();
	}
}
