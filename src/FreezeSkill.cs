using UnityEngine;
using System.Collections;

/// <summary>
/// The Freeze skill: freezes every mob on the battlefield. Each takes a share of the hero's damage
/// when frozen and another when the ice breaks (FrozenBuff).
/// </summary>
public class FreezeSkill : MonoBehaviour
{
    public float freezeDamageRate = 1f;
    public float afterDamageRate = 1f;
    public float duration = 3f;

    /// <summary>
    /// Loads the rates and the duration from the Freeze skill level; at level 0 the inspector
    /// values remain.
    /// </summary>
    void UpdateData()
    {
        int level = User.Instance.GetHeroSkillLevel(HeroSkillType.Freeze);
        if (level > 0)
        {
            var skillConfig = Config.Get<SkillConfig>();
            var skillInfo = skillConfig.GetHeroSkillInfo(HeroSkillType.Freeze).GetLevelInfo(level);
            freezeDamageRate = skillInfo.damage;
            afterDamageRate = skillInfo.extra;
            duration = skillInfo.duration;
        }
    }

    public void ReleaseSkill(DamageData damageData)
    {
        UpdateData();

        ArrayList mobs = BattleController.instance.GetCanAsTargetMobs();
        for (int i = 0; i < mobs.Count; i++)
        {
            GameObject mob = (GameObject)mobs[i];
            Creature creature = mob.GetComponent<Creature>();
            BuffManager buffManager = mob.GetComponent<BuffManager>();
            if (creature.hp.alive && buffManager != null)
            {
                buffManager.AddBuff(new FrozenBuff(duration,
                    CountDamage(damageData, freezeDamageRate),
                    CountDamage(damageData, afterDamageRate)));
            }
        }
    }

    static DamageResultData CountDamage(DamageData damageData, float rate)
    {
        DamageResultData data = DamageSystem.CountDamage(damageData);
        data.damageValue = data.damageValue * rate;
        return data;
    }
}
