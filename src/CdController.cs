/*
 * Tracks a cooldown against Unity's Time.time. StartCount or UpdateActiveTime stamps the start,
 * and GetProgress scales the elapsed time by Speed over timeLength. Finished needs both the Active
 * flag and a progress of at least 1; nothing in this class sets Active on its own.
 */
using System;
using UnityEngine;

[Serializable]
public class CdController
{

	public float timeLength;
	float _activeTime;
	bool _active;
	float _speed = 1.0f;

	public float Speed {
		get {
			return _speed;
		}
		set {
			_speed = value;
		}
	}

	public bool Active {
		get {
			return _active;
		}
		set {
			_active = value;
		}
	}

	public void UpdateActiveTime ()
	{
		_activeTime = Time.time;
	}

	public void ResetActiveTime ()
	{
		// A start of zero means progress counts from the start of the game.
		_activeTime = 0;
	}

	public float GetProgress ()
	{
		// A zero or negative speed freezes progress at 0, so Finished stays false.
		if (_speed <= 0f) {
			return 0f;
		}
		if (timeLength <= 0f) {
			return 1f;
		}
		// Example: timeLength 4, speed 2 and 1 second elapsed give (1*2)/4 = 0.5; the value is not
		// clamped, so it keeps rising past 1.
		return ((Time.time - _activeTime) * _speed) / timeLength;
	}

	public float GetTimeLeft ()
	{
		// Speed is not applied here, so this and GetProgress disagree whenever speed is not 1.
		return timeLength - (Time.time - _activeTime);
	}

	public bool Finished ()
	{
		return Active && GetProgress () >= 1;
	}

	public void StartCount(float tLength) {
		timeLength = tLength;
		_activeTime = Time.time;
	}

	public override string ToString ()
	{
		return string.Format ("Active:{0} {1}/{2} ", Active, timeLength, Time.time - _activeTime);
	}
}
