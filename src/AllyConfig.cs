/*
 * Describes one ally level's attack, upgrade cost and property bonus, and an abstract config that
 * returns that data for a level and reports the level cap.
 */
using MTUnity.GoogleAPI;
using System;
using Google.GData.Spreadsheets;
using UnityEngine;

[Serializable]
public class AllyLevelInfo {
	public int level;
	public AttackData attackData;
	public ulong cost;
	public PropValue propAdd;
}

public abstract class AllyConfig : Config {
	public abstract AllyLevelInfo GetLevelInfo(int level);
	public abstract int MaxLevel {
		get;
	}
}
