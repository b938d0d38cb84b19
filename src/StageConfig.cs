/*
 * Serializable shapes for level data: a level holds stages, a stage holds waves and per-stage
 * Section arrays, and a wave holds left and right mob spawn lists. Constructors create every list
 * and array, so none is null after construction.
 */
using System.Collections.Generic;
using UnityEngine;
using MTUnity.GoogleAPI;

[System.Serializable]
public class WaveInfo
{
    public List<MobGenerateInfo> Left;
    public List<MobGenerateInfo> Right;

    public WaveInfo()
    {
        Left = new List<MobGenerateInfo>();
        Right = new List<MobGenerateInfo>();
    }
};

[System.Serializable]
public class StageInfo
{
    public Section[] coin;
    public Section[] coinInTreasure;
    public Section[] weaponPieces;
    public List<WaveInfo> waves;

    public StageInfo()
    {
        waves = new List<WaveInfo>();
        // Each array gets three slots, and the list of waves starts empty.
        coin = new Section[3];
        coinInTreasure = new Section[3];
        weaponPieces = new Section[3];
    }
};

[System.Serializable]
public class LevelInfo
{
    public List<StageInfo> stages;

    public LevelInfo()
    {
        stages = new List<StageInfo>();
    }
};

[System.Serializable]
public class MobGenerateInfo
{
    /// <summary>
    /// Per-group spawn data: spawn position index, prefab key, size range, count, mob stats and
    /// interval index.
    /// </summary>
    public int genePosIndex;
    public int prefabKey;
    public Section size;
    public int num;
    public MobBasicInfo info;
    public float intervalIndex;
};
