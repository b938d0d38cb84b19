/*
 * Persistent singleton that fetches epoch seconds over HTTP and stores their offset from
 * Time.unscaledTime, so GetServerTime can add the elapsed unscaled time without new requests. A
 * fetch runs on Awake and whenever ServerURL is set. A failure retries every two seconds; a
 * success sets Valueable and notifies each registered handle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ServerTime : MonoBehaviour {

	private static ServerTime _instance;

	private bool _valueable;
	private double _serverTimeOffset;
	private List<ServerTimeEventHandle> _handles = new List<ServerTimeEventHandle>();
	private DateTime _base = new DateTime(1970, 1, 1);
	private string _serverURL = "https://time-api.example/time";

	private void Awake() {
		// Survives scene loads, so the offset and the handles persist.
		DontDestroyOnLoad(this);
		_instance = this;
		_valueable = false;
		CheckTime();
	}

	public static ServerTime Instance {
		get {
			return _instance;
		}
	}

	public string ServerURL {
		set {
			_serverURL = value;
			CheckTime();
		}
	}
	
	/// <summary>
	/// _base has unspecified kind, so dt is used as given, with no UTC conversion.
	/// </summary>
	public double GetUTCTimestamp(DateTime dt) {
		return dt.Subtract(_base).TotalSeconds;

	}
	
	public DateTime FromUTCTimestamp(double timestamp) {
		TimeSpan t = TimeSpan.FromSeconds(timestamp);
		return _base.Add(t);
	}

	/// <summary>
	/// Handles are only notified at the moment of a success, so a handle added after one gets no
	/// call for it.
	/// </summary>
	public void AddHandle(ServerTimeEventHandle handle) {
		_handles.Add(handle);
	}

	public bool Valueable {
		get {
			return _valueable;
		}
	}

	public DateTime GetServerTime() {
		// Example: the server said 1000 at unscaledTime 10, so the offset is 990; at unscaledTime
		// 25 this gives 1015 seconds. Before any success the offset is 0.
		double now = Time.unscaledTime + _serverTimeOffset;
		return FromUTCTimestamp(now);
	}

	public void CheckTime() {
		StartCoroutine(CheckTimeByHttp());
	}

	private IEnumerator CheckTimeByHttp() {
		WWW www = new WWW(_serverURL);
		yield return www;
		long seconds;
		// The response body must be whole epoch seconds; other text counts as a failed request.
		if (string.IsNullOrEmpty(www.error) && long.TryParse(www.text, out seconds)) {
			_valueable = true;
			_serverTimeOffset = seconds - (double)Time.unscaledTime;
			Debug.Log("CheckTime\t_serverTimeOffset=" + _serverTimeOffset);
			foreach (ServerTimeEventHandle handle in _handles) {
				handle.ValueableChange(true);
			}
		} else {
			Debug.Log("CheckTime" + www.error);
            // Retries in 2 seconds through Invoke, which finds CheckTime by name.
            Invoke("CheckTime", 2);
		}
	}
}
