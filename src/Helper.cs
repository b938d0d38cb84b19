/*
 * Static game utilities: UI button hit testing, big numbers with unit suffixes, conversion to and
 * from Unix seconds, a mass-scaled 2D knockback, random x positions between spawn points, and
 * fetching a Spine animation from a creature or a hero.
 */
using System;
using UnityEngine;
using Spine.Unity;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class Helper {

	public Helper() {
	}

	static DateTime UTC_BASE = new DateTime(1970,1,1, 0,0,0, DateTimeKind.Utc);

	public static bool isPositionInUI(Vector3 position) {
		PointerEventData pe = new PointerEventData(EventSystem.current);
		pe.position = position;
		List<RaycastResult> hits = new List<RaycastResult>();
		EventSystem.current.RaycastAll(pe, hits);
		bool retVal = false;
		foreach(RaycastResult result in hits) {
			// Only hits on objects that have a Button count; plain images or text under the
			// pointer do not.
			if(result.gameObject.GetComponent<Button>()) {
				retVal = true;
			}
		}
		return retVal;
	}
	
	public static Text findUIText(string name) {
		GameObject obj = GameObject.Find(name);
		if(obj != null) {
			return obj.GetComponent<Text>();
		}
		return null;
	}

	public static string formatLargeNumber(ulong number) {
		string[] suffix = {"", "K", "M", "B", "T", "Q", "S"};
		
		int multiple = 0;
		float showNumber = number;
		// Example: 1234567 becomes 1234.567 (number 1234), then 1.234 (number 1) with multiple 2,
		// printed "1.23M"; each step divides the truncated integer, and the ulong maximum reaches
		// multiple 6, the last suffix.
		while(number >= 1000) {
			showNumber = number / 1000f;
			number = number / 1000;
			multiple++;
		}
		return string.Format("{0:0.##}{1}", showNumber, suffix[multiple]);
	}

	public static double GetUTCTimestamp(DateTime dt) {
		// Local times are converted to UTC before the 1970 base is subtracted, so DateTime.Now
		// yields the current Unix seconds.
		dt = dt.ToUniversalTime();
		return dt.Subtract(UTC_BASE).TotalSeconds;
	}
	
	public static double GetUTCTimestamp() {
		return GetUTCTimestamp(DateTime.Now);
	}
	
	public static DateTime FromUTCTimestamp(double timestamp) {
		TimeSpan t = TimeSpan.FromSeconds(timestamp);
		// The result has UTC kind, taken from the base.
		return UTC_BASE.Add(t);
	}

	public static void BounceAway(GameObject obj, GameObject awayFrom, float angle, float speed) {
		Rigidbody2D r = obj.GetComponent<Rigidbody2D>();
		// When the other object is to the right, the angle is mirrored so the push points left;
		// e.g. 30 degrees becomes 150.
		if (awayFrom.transform.position.x > obj.transform.position.x) {
			angle = 180 - angle;
		}
		angle *= Mathf.Deg2Rad;
		Vector2 direction = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle));
		// Scaling by mass makes the impulse give the same velocity change whatever the body's
		// mass.
		Vector2 force = direction * speed * r.mass;
		r.AddForce(force, ForceMode2D.Impulse);
	}

	public static float RandomPositionXOnStage() {
		MobWaveGenerator gen = MobWaveGenerator.Instance;
		// The first left and the first right spawn point serve as the stage bounds.
		float left = gen.spawns.leftGenePoints[0].transform.position.x;
		float right = gen.spawns.rightGenePoints[0].transform.position.x;
		return UnityEngine.Random.Range(left, right);
	}

	public static SkeletonAnimation GetAnimFromCreatureOrHero(GameObject obj) {
		SkeletonAnimation anim = null;
		if (obj.GetComponent<Creature>() != null) {
			anim = obj.GetComponent<Creature>().anim;
		}
		// Falls back to the Hero component when there is no Creature or its anim is null.
		if (anim == null) {
			Hero hero = obj.GetComponent<Hero>();
			if (hero != null) {
				anim = hero.anim;
			}
		}
		return anim;
	}
	
	public static DateTime Get00TimeOfTime(DateTime time) {
		// Keeps the date and drops the time of day; the new value's Kind is Unspecified.
		return new DateTime(time.Year, time.Month, time.Day);
	}

	public static TimeSpan GetIgnoreMillisecondsTimeSpan(TimeSpan tp) {
		// Drops the milliseconds and any smaller ticks.
		return new TimeSpan(tp.Days, tp.Hours, tp.Minutes, tp.Seconds);
	}
}
