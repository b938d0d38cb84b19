/*
 * Fires missiles at mobs while enabled. UpdateInfo copies the fairy level's interval, speed and
 * harm into the timer and the shared damage data; it runs on Reset and on every FairyLevel change.
 * Reset also restarts the timer and disables the fairy, so Enable has to follow it. Update then
 * fires at the nearest living mob each time the timer finishes.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// The hero's fairy: while enabled it shoots a missile at the nearest mob in range on each attack
/// interval, with the damage and speed of the fairy's level.
/// </summary>
public class Fairy : MonoBehaviour
{
    public GameObject missilePrefab;
    public float range = 8f;

    /// <summary>
    /// Only its baseHarm is ever filled in, so the level-rate fields stay 0. Every missile's
    /// SkillDataItem gets this same instance, not a copy.
    /// </summary>
    private DamageData _damageData;
    private CdController _attackCD;
    private bool _enabled;

    public void Enable()
    {
        _enabled = true;
    }

    public void Disable()
    {
        _enabled = false;
    }

    void Awake()
    {
        _attackCD = new CdController();
        _damageData = new DamageData();
        _damageData.baseHarm = new BaseHarmData(0, 0);
        _enabled = false;

        Z.Set(gameObject, Z.Fairy);
    }

    void Start()
    {
        UIData.AddListener(UIDataProp.FairyLevel, OnLevelChange);
    }

    void OnDestroy()
    {
        UIData.RemoveListener(UIDataProp.FairyLevel, OnLevelChange);
    }

    /// <summary>
    /// Reloads the level data and restarts the interval; the fairy stays disabled until Enable.
    /// </summary>
    public void Reset()
    {
        // Restarts the interval from now, so the first shot after Reset waits a full interval.
        _attackCD.Active = true;
        _attackCD.UpdateActiveTime();

        Disable();

        UpdateInfo();
    }

    void OnLevelChange(object value)
    {
        UpdateInfo();
    }

    void UpdateInfo()
    {
        AllyLevelInfo info = Config.Get<FairyConfig>().GetLevelInfo(User.Instance.FairyLevel);
        // Levels FairyConfig does not hold, such as 0, leave the previous values in place.
        if (info == null)
        {
            return;
        }

        info.attackData.speed.GetAttackInterval(out _attackCD.timeLength);
        // For example, an append rate of 0.25 runs the timer at speed 1.25.
        _attackCD.Speed = 1 + info.attackData.speed.attackSpeedAppendRate;

        _damageData.baseHarm.baseHarm = info.attackData.damage.baseHarm.baseHarm;
        _damageData.baseHarm.baseHarmAppendRate = info.attackData.damage.baseHarm.baseHarmAppendRate;
    }

    void Update()
    {
        if (!_enabled)
        {
            return;
        }

        if (_attackCD.Finished())
        {
            GameObject target = FindTarget();
            if (target != null)
            {
                DoAttack(target.transform.position);
            }
            // Restarts even when no mob was found, so the next search also waits a full interval.
            _attackCD.UpdateActiveTime();
        }
    }

    GameObject FindTarget()
    {
        float x = transform.position.x;
        ArrayList mobs = BattleController.instance.GetMobsInRadius(x, range);
        GameObject nearest = null;
        float nearestDistance = float.MaxValue;
        for (int i = 0; i < mobs.Count; i++)
        {
            GameObject mob = (GameObject)mobs[i];
            Creature creature = mob.GetComponent<Creature>();
            // Distance is measured only along x, matching the x-only radius query.
            float distance = Mathf.Abs(mob.transform.position.x - x);
            // The strict comparison keeps the first mob found when two are equally near.
            if (creature.hp.alive && distance < nearestDistance)
            {
                nearest = mob;
                nearestDistance = distance;
            }
        }
        return nearest;
    }

    void DoAttack(Vector2 attackPosition)
    {
        Vector3 pos = transform.position;
        GameObject missileObj = Instantiate(missilePrefab, new Vector3(pos.x, pos.y, Z.Effect), Quaternion.identity);
        TowerMissile missile = missileObj.GetComponent<TowerMissile>();
        missile.Active = true;

        SkillDataItem sdi = new SkillDataItem();
        sdi.damageData = _damageData;
        missile.SkillDataItem = sdi;

        // The target's position is taken once, at firing time; the missile does not follow the
        // mob.
        missile.SetDest(attackPosition);
    }
}
