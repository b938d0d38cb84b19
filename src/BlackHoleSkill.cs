using UnityEngine;
using System.Collections;

/// <summary>
/// The Black Hole skill: opens a hole ahead of the hero for the skill's duration. Mobs that come
/// within radius while it is open are pulled into it and held (HolePowerBuff), and take a share of
/// the hero's damage when it closes.
/// </summary>
public class BlackHoleSkill : MonoBehaviour
{
    public GameObject holePrefab;
    public float damageRate = 1f;
    /// <summary>
    /// Distance of the hole from the hero along its facing, and height above the hero.
    /// </summary>
    public float distance = 3f;
    public float height = 1.5f;
    public float radius = 3f;
    public float pullTime = 0.5f;
    public CdController skillCd = new CdController();

    private GameObject _hole;
    private Vector3 _center;
    private DamageData _damageData;

    void Awake()
    {
        skillCd.Active = false;
    }

    /// <summary>
    /// Loads damage rate and duration from the Black Hole skill level; at level 0 the inspector
    /// values remain.
    /// </summary>
    void UpdateData()
    {
        int level = User.Instance.GetHeroSkillLevel(HeroSkillType.BlackHole);
        if (level > 0)
        {
            var skillConfig = Config.Get<SkillConfig>();
            var skillInfo = skillConfig.GetHeroSkillInfo(HeroSkillType.BlackHole).GetLevelInfo(level);
            damageRate = skillInfo.damage;
            skillCd.timeLength = skillInfo.duration;
        }
    }

    /// <summary>
    /// A new release moves an open hole and restarts its time.
    /// </summary>
    public void ReleaseSkill(DamageData damageData)
    {
        UpdateData();
        _damageData = damageData;

        Vector2 direction = GetComponent<Hero>().Direction;
        _center = transform.position + new Vector3(direction.x * distance, height, 0f);
        _center.z = Z.Effect;

        if (_hole == null && holePrefab != null)
        {
            _hole = Instantiate(holePrefab);
        }
        if (_hole != null)
        {
            _hole.transform.position = _center;
            _hole.SetActive(true);
        }

        skillCd.Active = true;
        skillCd.UpdateActiveTime();

        CatchMobs();
    }

    /// <summary>
    /// Closes the hole; mobs already caught keep their buff until it ends.
    /// </summary>
    public void ResetSkill()
    {
        skillCd.Active = false;
        if (_hole != null)
        {
            _hole.SetActive(false);
        }
    }

    void Update()
    {
        if (!skillCd.Active)
        {
            return;
        }
        if (skillCd.Finished())
        {
            ResetSkill();
            return;
        }
        CatchMobs();
    }

    /// <summary>
    /// A mob caught late is held only for the time the hole has left.
    /// </summary>
    void CatchMobs()
    {
        float timeLeft = skillCd.GetTimeLeft();
        ArrayList mobs = BattleController.instance.GetMobsInRadius(_center.x, radius);
        for (int i = 0; i < mobs.Count; i++)
        {
            GameObject mob = (GameObject)mobs[i];
            Creature creature = mob.GetComponent<Creature>();
            BuffManager buffManager = mob.GetComponent<BuffManager>();
            if (creature.hp.alive && buffManager != null && !buffManager.HasBuffType(BuffType.HolePower))
            {
                DamageResultData data = DamageSystem.CountDamage(_damageData);
                data.damageValue = data.damageValue * damageRate;
                Vector3 target = new Vector3(_center.x, _center.y, mob.transform.position.z);
                buffManager.AddBuff(new HolePowerBuff(timeLeft, pullTime, target, data));
            }
        }
    }
}
