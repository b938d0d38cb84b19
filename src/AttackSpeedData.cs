using System;

/// <summary>
/// Seconds between attacks and the rate appended to the attack speed; the rate speeds up the
/// attack cooldown rather than shortening the interval itself.
/// </summary>
[Serializable]
public class AttackSpeedData
{
    public float attackInterval;
    public float attackSpeedAppendRate;

    public AttackSpeedData(float attackInterval, float attackSpeedAppendRate)
    {
        this.attackInterval = attackInterval;
        this.attackSpeedAppendRate = attackSpeedAppendRate;
    }

    /// <summary>
    /// Gives the base interval; false when there is none, so the attacker never attacks.
    /// </summary>
    public bool GetAttackInterval(out float interval)
    {
        interval = attackInterval;
        return attackInterval > 0;
    }
}
