/*
 * Holds the per-level numbers of a skill in a serializable form, plus a payload of damage data and
 * buffs that is handed to missiles.
 */
using System;
using System.Collections.Generic;
using MTUnity.GoogleAPI;

[Serializable]
public class SkillLevelInfo
{
    public int level;
    public float damage;
    public float duration;
    public ulong cost;
    public float extra;
}

public class SkillDataItem
{
    public DamageData damageData;
    public List<Buff> buffs = new List<Buff>();
}
