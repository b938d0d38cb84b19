/*
 * Timed buff that only carries a damage-per-second value, which BuffManager.GetDoTDps reads while
 * the buff is active.
 */
using UnityEngine;

public class DotBuff : Buff
{
    private float _dps;

	public DotBuff(float dps, float duration)
        : base(BuffActionType.DoT, BuffType.DoT, duration)
    {
        this._dps = dps;
    }

    public float dps
    {
        get { return _dps; }
    }
}
