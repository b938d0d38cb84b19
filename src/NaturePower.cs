/*
 * Drives one HolyShield object spawned by Hero. Trigger starts its timer and loads duration and
 * damage rate from the user's skill level. While the shield runs, each Mob entering its trigger is
 * knocked away and hit with the damage base Hero supplied. Update raises endDelegate once the
 * timer finishes, which Hero uses to return the object to the pool.
 */
using UnityEngine;

public class NaturePower : MonoBehaviour
{
    public float damageRate;
    public Section speedSection;
    public CdController skillCd;

    DamageData _damageBase;
    public DamageData DamageBase
    {
        set
        {
            _damageBase = value;
        }
    }

    public delegate void EndDelegate(GameObject naturePower);
    public event EndDelegate endDelegate;

    /// <summary>
    /// Starts the duration timer before UpdateData sets its length from skill level.
    /// </summary>
    public void Trigger()
    {
        skillCd.Active = true;
        skillCd.UpdateActiveTime();

        UpdateData();
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.gameObject.tag == "Mob")
        {
            var go = collider.gameObject;

            var rigidBody = go.GetComponent<Rigidbody2D>();
            if (null != rigidBody)
            {
                // Pushes away horizontally and upward: a mob at x 3 and a shield at x 1 get
                // direction (1, 1), and equal x values push toward -1. Strength is a random value
                // from speedSection times the mob's mass.
                var force = new Vector2(((go.transform.position.x > transform.position.x) ? 1 : -1), 1) * speedSection.randomValue * rigidBody.mass;
                rigidBody.AddForce(force, ForceMode2D.Impulse);
            }

            var creature = go.GetComponent<Creature>();
            if (null != creature && creature.hp.alive)
            {
                // Uses the damage base Hero set, with no attacker object.
                creature.TakeHit(DamageSystem.CountDamage(_damageBase), null);
            }
        }
    }

    void UpdateData()
    {
        int level = User.Instance.GetHeroSkillLevel(HeroSkillType.HolyShield);
        // At skill level 0, the inspector values for damageRate and duration stay in place.
        if (level > 0)
        {
            var skillConfig = Config.Get<SkillConfig>();
            var skillInfo = skillConfig.GetHeroSkillInfo(HeroSkillType.HolyShield).GetLevelInfo(level);
            damageRate = skillInfo.damage;
            skillCd.timeLength = skillInfo.duration;
        }
    }

    void Update()
    {
        if (skillCd.Finished())
        {
            skillCd.Active = false;
            if (endDelegate != null)
            {
                endDelegate(gameObject);
            }
        }
    }
}
