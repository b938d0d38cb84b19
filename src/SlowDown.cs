/*
 * Two data-only timed buffs. SlowDownBuff holds the factor that BuffManager.GetSpeedFactor
 * returns. GravityBuff holds a pull origin and force and is returned by
 * BuffManager.GetGravityBuff.
 */
using UnityEngine;

public class SlowDownBuff : Buff
{
    private float _speedFactor;

	public SlowDownBuff(float speedFactor, float duration)
    : base(BuffActionType.SlowDown, BuffType.SlowDown, duration)
    {
        // Stored unchanged; for example, a spider ball passes its slowRate of 0.25.
        this._speedFactor = speedFactor;
    }

    public float speedFactor
    {
        get { return _speedFactor; }
    }
}

public class GravityBuff : Buff
{
    private Vector2 _origin;
    private float _force;

    public GravityBuff(Vector2 origin, float force, float duration)
        : base(BuffActionType.Gravity, BuffType.Gravity, duration)
    {
        this._origin = origin;
        this._force = force;
    }

    public Vector2 origin
    {
        get { return _origin; }
    }

    public float force
    {
        get { return _force; }
    }
}
