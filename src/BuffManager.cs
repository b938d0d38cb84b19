/*
 * Holds the buffs on one object, runs their per-frame hooks, removes them when they end and
 * answers queries from gameplay code. AddBuff keeps at most one buff per BuffType: a second one is
 * dropped, or under Refresh it only extends the existing buff's end time. Buffs that end on their
 * own get OnBuffEnd with timeOver true. ClearBuffs, which also runs on destroy, ends all buffs
 * with timeOver false so subclasses can skip their end-of-time effects.
 */
using UnityEngine;
using System.Collections.Generic;

// What to do if the same buff action type is added.
//
public enum BuffStrategy
{
    Refresh,
    Ignore,
}

public class BuffManager : MonoBehaviour
{
    private List<Buff> _buffs = new List<Buff>();
    public BuffStrategy strategy;

    System.Action<Buff> _onBuffStart;
    System.Action<Buff> _onBuffEnd;

    void OnDestroy()
    {
        ClearBuffs();
    }

    void Update()
    {
        // Ended buffs are gathered first and removed after the loop, so the list is not changed
        // while it is being walked.
        List<Buff> endingBuffs = new List<Buff>();

        for (int i = 0; i < _buffs.Count; i++)
        {
            Buff buff = _buffs[i];
            buff.OnBuffUpdate(gameObject);

            if (buff.isEnded)
            {
                endingBuffs.Add(buff);
            }
        }

        for (int i = 0; i < endingBuffs.Count; i++)
        {
            Buff buff = endingBuffs[i];
            buff.OnBuffEnd(gameObject, true);
            _buffs.Remove(buff);
        }
    }

    public void ClearBuffs()
    {
        for (int i = 0; i < _buffs.Count; i++)
        {
            Buff buff = _buffs[i];
            buff.OnBuffEnd(gameObject, false);
        }
            
        _buffs.Clear();
    }

    /*! Add a new buff that should be handled. */
    public void AddBuff(Buff buff)
    {
        Buff existingBuff = GetBuff(buff.type);
        if (existingBuff != null)
        {
            if (strategy == BuffStrategy.Ignore)
            {
                return;
            }

            if (strategy == BuffStrategy.Refresh)
            {
                // The new buff's remaining time becomes the refresh length, and the new buff
                // object itself is discarded.
                existingBuff.RefreshTime(buff.duration);
            }

            // Under either strategy a duplicate type never starts a second buff.
            return;
        }

        // The buff is added before OnBuffStart runs, so queries already find it during its start
        // hook.
        _buffs.Add(buff);
        buff.OnBuffStart(this.gameObject);
    }

    /*! Get the first buff with matching type. Return null if target buff is not found. */
    public Buff GetBuff(BuffActionType type)
    {
        for (int i = 0; i < _buffs.Count; i++)
        {
            // Matches on action type, which several buff types share; for example, FrozenBuff and
            // HolePowerBuff both have action type Stun.
            if (_buffs[i].ActionType == type)
            {
                return _buffs[i];
            }
        }

        return null;
    }

    /*! Get the first buff with matching type. Return null if target buff is not found. */
    public Buff GetBuff(BuffType type)
    {
        for (int i = 0; i < _buffs.Count; i++)
        {
            if (_buffs[i].type == type)
            {
                return _buffs[i];
            }
        }

        return null;
    }


    public bool HasBuffType(BuffType type)
    {
        return GetBuff(type) != null;
    }

    public bool HasBuffActionType(BuffActionType type)
    {
        return GetBuff(type) != null;
    }

    public bool IsStunned()
    {
        // Floating counts as stunned, as does any Stun-action buff such as frozen or hole power.
        return HasBuffActionType(BuffActionType.Stun) || HasBuffActionType(BuffActionType.Float);
    }

    public float GetSpeedFactor()
    {
        float speedFactor = 1;
        Buff buff = GetBuff(BuffType.SlowDown);
        if (buff != null)
        {
            // Returns the stored factor, for example 0.25 from a spider ball. With no slow buff
            // the factor stays 1.
            speedFactor = (buff as SlowDownBuff).speedFactor;
        }

        return speedFactor;
    }

    public GravityBuff GetGravityBuff()
    {
        return GetBuff(BuffType.Gravity) as GravityBuff;
    }

    public float GetDoTDps()
    {
        DotBuff buff = GetBuff(BuffType.DoT) as DotBuff;
        if (buff != null)
        {
            return buff.dps;
        }

        // With no DoT buff the damage per second is zero.
        return 0;
    }
 
}
