/*
 * A float range whose randomValue draws a fresh value between min and max on each read.
 */
using System;
using UnityEngine;

[Serializable]
public class Section {
	public float min, max;

	public float randomValue {
		get {
			return UnityEngine.Random.Range(min, max);
		}
	}
}
