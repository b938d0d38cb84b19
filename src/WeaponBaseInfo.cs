using System;

/// <summary>
/// One level of a weapon: its price in weapon pieces, the hero attack it adds and how often its
/// hero skill recharges.
/// </summary>
[Serializable]
public class WeaponBaseInfo
{
    public int level;
    public ulong cost;
    public float heroSkillCd;
    public float heroDamage;

    /// <summary>
    /// A weapon strengthens only the hero; other attackers get nothing from it.
    /// </summary>
    public DamageData GetAttackDataByAttackerType(AttackerType type)
    {
        if (type == AttackerType.Hero)
        {
            return new DamageData(heroDamage, 0f, 0f, 0f);
        }

        return new DamageData(0f, 0f, 0f, 0f);
    }

    /// <summary>
    /// For example "Attack +15, skill every 20s"; the weapon list breaks the line before the '+'.
    /// </summary>
    public string GetAttackDes()
    {
        return string.Format("Attack +{0}, skill every {1:0.#}s", heroDamage, heroSkillCd);
    }
}
