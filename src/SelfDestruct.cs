/*
 * Destroys its GameObject time seconds after Start, through a delayed Invoke.
 */
using System;
using UnityEngine;

public class SelfDestruct : MonoBehaviour {
	public float time;

	void Start () {
		Invoke("RemoveSelf", time);
	}

	void Update () {
	
	}

	void RemoveSelf() {
		UnityEngine.Object.Destroy(gameObject);
	}
}
