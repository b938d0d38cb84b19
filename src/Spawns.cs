/*
 * Serializable pair of mob objects, one for each side.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Spawns {
    public GameObject mobLeft;
    public GameObject mobRight;
}
