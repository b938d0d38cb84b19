using UnityEngine;
using System.Collections;

/// <summary>
/// The Explosion skill: while active, every hero strike also sets off a blast at the end of the
/// strike that hits all mobs within radius.
/// </summary>
public class BombSkill : MonoBehaviour
{
    public GameObject[] effects;
    public GameObject explosionPrefab;
    public float damageRate = 1f;
    public float radius = 2f;
    public CdController skillCd = new CdController();

    /// <summary>
    /// Setting Active always restarts the timer and toggles the effects.
    /// </summary>
    public bool Active
    {
        get
        {
            return skillCd.Active;
        }
        set
        {
            skillCd.Active = value;
            skillCd.UpdateActiveTime();
            SetEffectActive(value);
        }
    }

    /// <summary>
    /// Starts inactive, then loads damage rate and duration from the Explosion skill level; at
    /// level 0 the inspector values remain.
    /// </summary>
    void Awake()
    {
        Active = false;
        UpdateData();

        UIData.AddListener(UIDataProp.HeroSkillLevel, OnUserSkillLevelChange);
    }

    void OnDestroy()
    {
        UIData.RemoveListener(UIDataProp.HeroSkillLevel, OnUserSkillLevelChange);
    }

    void UpdateData()
    {
        int level = User.Instance.GetHeroSkillLevel(HeroSkillType.Explosion);
        if (level > 0)
        {
            var skillConfig = Config.Get<SkillConfig>();
            var skillInfo = skillConfig.GetHeroSkillInfo(HeroSkillType.Explosion).GetLevelInfo(level);
            damageRate = skillInfo.damage;
            skillCd.timeLength = skillInfo.duration;
        }
    }

    void OnUserSkillLevelChange(object value)
    {
        UpdateData();
    }

    void Update()
    {
        if (skillCd.Finished())
        {
            Active = false;
        }
    }

    /// <summary>
    /// The blast is centred on position and its effect faces the strike's direction; each living
    /// mob in reach takes damageRate times the hero's damage.
    /// </summary>
    public void Trigger(DamageData damageData, Vector3 position, Vector2 direction)
    {
        if (explosionPrefab != null)
        {
            GameObject effect = ParticleHelper.instance.Show(explosionPrefab, new Vector3(position.x, position.y, Z.Effect), 1f);
            Vector3 scale = effect.transform.localScale;
            scale.x = Mathf.Abs(scale.x) * (direction.x < 0 ? -1 : 1);
            effect.transform.localScale = scale;
        }

        ArrayList mobs = BattleController.instance.GetMobsInRadius(position.x, radius);
        for (int i = 0; i < mobs.Count; i++)
        {
            Creature creature = ((GameObject)mobs[i]).GetComponent<Creature>();
            if (creature.hp.alive)
            {
                DamageResultData data = DamageSystem.CountDamage(damageData);
                data.damageValue = data.damageValue * damageRate;
                creature.TakeHit(data, gameObject);
            }
        }
    }

    void SetEffectActive(bool value)
    {
        foreach (var effect in effects)
        {
            effect.SetActive(value);
        }
    }
}
