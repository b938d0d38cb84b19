/*
 * Serializable data holders for spawning: left and right spawn points, a mob's basic stats,
 * health-bar prefabs per mob class, and the settings for a forced wave chosen either by wave or by
 * prefab key.
 */
using System;
using UnityEngine;

[Serializable]
public class MobSpawns {
    public GameObject[] leftGenePoints;

    public GameObject[] rightGenePoints;
}


//怪物基础数据
[Serializable]
public class MobBasicInfo
{
    public int maxHp;    //最大的血量
    public float summonRate; //召唤概率
    public float mass;       //质量
    public float walkForce;  //行走力量
    public float jumpForce;  //跳跃力量

    /// <summary>
    /// Copies the five arguments straight into the fields, with no range checks.
    /// </summary>
    public MobBasicInfo(int hp, float summonRate, float mass, float walkForce, float jumpForce)
    {
        maxHp = hp;
        this.summonRate = summonRate;
        this.mass = mass;
        this.walkForce = walkForce;
        this.jumpForce = jumpForce;
    }
}

[Serializable]
public class HPBarPrefabs
{
    public GameObject normal;
    public GameObject elite;
    public GameObject boss;
}



[Serializable]
public class ForcedWave
{
    public enum ForceWaveMode
    {
        ByWave = 0,
        ByPrefabKey,
    }

    public bool enabled;

    public ForceWaveMode mode;
    public int level;
    public int stage;
    public int wave;


    public int prefabKey;
    public int num;

    public bool leftOnly;
}
