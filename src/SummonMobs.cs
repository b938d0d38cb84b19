/*
 * Summons one wave at random intervals. When the wait is over it asks the creature to start the
 * action, and Enter spawns a randomly chosen level, stage and wave through MobWaveGenerator.
 * CheckExit then ends the action at its next poll.
 */
using UnityEngine;
using System;

[System.Serializable]
public class MobWaveInfo
{
    public int level;
    public int stage;
    public int wave;
}

public class SummonMobs : MobAction {
    public Section interval;    //两次召唤怪物之间需要间隔的时间

    public MobWaveInfo[] waves;

    float _nextSummonTime;
    float _nextInnerSummonTime;

    int summonCount;

    protected override void Awake() {
        _type = MobActionType.SummonMobs;
    }

    protected override void Start() {
        base.Start();
        DetermineNextSummon();
    }

    protected override void CheckEnter() {
        if (Time.time >= _nextSummonTime) {
            //通知动作执行SummonMobs
            _creature.ApplyForExecutingMobAction(this, false);
            DetermineNextSummon();
        }
    }

    protected override void CheckExit()
    {
        base.CheckExit();

        // The stop is unconditional, so the action lasts only until the first Update that finds it
        // in CurrentActions.
        StopAndClear();
    }

    public override void Enter()
    {
        base.Enter();

        //这里设置不同的怪物
        int index = UnityEngine.Random.Range(0, waves.Length);
        MobWaveInfo wave = waves[index];

        MobWaveGenerator.Instance.SpawnMobWave(wave.level, wave.stage, wave.wave);
    }

    public override void Exit()
    {
        base.Exit();
    }

    void DetermineNextSummon() {
        _nextSummonTime = interval.randomValue + Time.time;
    }

}
