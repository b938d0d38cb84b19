/*
 * Summons a burst of mob batches for one randomly picked key. CheckEnter asks the creature to
 * start once the random wait passes. Enter resets the burst and picks the key, Execute spawns one
 * batch every intervalForEachSummon seconds, and CheckExit ends the action after summonNum
 * batches. It uses the SummonMobs type, so it shares that type's priority and table entries.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[System.Serializable]
public class SummonMobKeyInfo
{
    public int key;
    public float size;
    public MobBasicInfo info;
}

public class SummonMobsByKey : MobAction
{
    public Section interval;    //两次召唤怪物之间需要间隔的时间
    public float intervalForEachSummon = 0.4f;
    public int summonNum = 5;

    public List<SummonMobKeyInfo> mobKeys;

    float _nextSummonTime;
    float _nextInnerSummonTime;

    int summonCount;
    private int _summonKeyIndex;

    MobWaveGenerator _mobWaveGenerator;

    protected override void Awake()
    {
        _type = MobActionType.SummonMobs;
    }

    protected override void Start()
    {
        base.Start();
        DetermineNextSummon();
        _mobWaveGenerator = MobWaveGenerator.Instance;
    }

    protected override void CheckEnter()
    {
        if (Time.time >= _nextSummonTime)
        {
            //通知动作执行SummonMobs
            _creature.ApplyForExecutingMobAction(this, false);
        }
    }

    protected override void CheckExit()
    {
        if (summonCount >= summonNum)
        {
            StopAndClear();
        }
    }

    public override void Execute()
    {

        if (Time.time >= _nextInnerSummonTime)
        {
            DoSummon();

            DetermineNextInnerSummon();
            summonCount++;
        }
    }

    void DoSummon()
    {
        int i = _summonKeyIndex;
        _mobWaveGenerator.SpawnMobBatch(mobKeys[i].key, _creature.CenterPosition, 0, mobKeys[i].size, 1, mobKeys[i].info, 0, true);

    }

    public override void Enter()
    {
        //这里设置Summon的Mob
        DetermineNextSummon();
        // Zero lets the first Execute spawn at once. Example: with summonNum 5 and 0.4 s, batches
        // come 0, 0.4, 0.8, 1.2 and 1.6 s after that first Execute.
        _nextInnerSummonTime = 0;
        summonCount = 0;

        // Integer Random.Range excludes Count, so an empty mobKeys list makes DoSummon throw.
        _summonKeyIndex = UnityEngine.Random.Range(0, mobKeys.Count);
    }

    public override void Exit()
    {
        base.Exit();
    }

    void DetermineNextSummon()
    {
        _nextSummonTime = interval.randomValue + Time.time;
    }

    void DetermineNextInnerSummon()
    {
        _nextInnerSummonTime = intervalForEachSummon + Time.time;
    }
}
