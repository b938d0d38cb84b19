using System;

/// <summary>
/// An ally's attack at one level: its damage and its speed.
/// </summary>
[Serializable]
public class AttackData
{
    public DamageData damage;
    public AttackSpeedData speed;

    public AttackData(DamageData damage, AttackSpeedData speed)
    {
        this.damage = damage;
        this.speed = speed;
    }

    /// <summary>
    /// Keeps the larger of each append rate, so prop bonuses do not stack.
    /// </summary>
    public void UpdatePropMax(AttackData other)
    {
        damage.baseHarm.baseHarmAppendRate = Math.Max(damage.baseHarm.baseHarmAppendRate, other.damage.baseHarm.baseHarmAppendRate);
        speed.attackSpeedAppendRate = Math.Max(speed.attackSpeedAppendRate, other.speed.attackSpeedAppendRate);
    }
}
