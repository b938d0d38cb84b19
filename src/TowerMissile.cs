using UnityEngine;
using System.Collections;

/// <summary>
/// A missile of the tower or the fairy: flies to its destination, hits every mob around it with
/// its SkillDataItem's damage and buffs, then goes.
/// </summary>
public class TowerMissile : MonoBehaviour
{
    public float speed = 15f;
    public float hitRadius = 1f;
    public GameObject explosionPrefab;

    private bool _active;
    private SkillDataItem _skillDataItem;
    private Vector3 _dest;

    /// <summary>
    /// An inactive missile stays where it is.
    /// </summary>
    public bool Active
    {
        get { return _active; }
        set { _active = value; }
    }

    public SkillDataItem SkillDataItem
    {
        get { return _skillDataItem; }
        set { _skillDataItem = value; }
    }

    /// <summary>
    /// The destination keeps the missile's own z.
    /// </summary>
    public void SetDest(Vector2 dest)
    {
        _dest = new Vector3(dest.x, dest.y, transform.position.z);
    }

    void Update()
    {
        if (!_active)
        {
            return;
        }

        transform.position = Vector3.MoveTowards(transform.position, _dest, speed * Time.deltaTime);
        if (transform.position == _dest)
        {
            Explode();
        }
    }

    void Explode()
    {
        _active = false;

        ArrayList mobs = BattleController.instance.GetMobsInRadius(_dest.x, hitRadius);
        for (int i = 0; i < mobs.Count; i++)
        {
            GameObject mob = (GameObject)mobs[i];
            Creature creature = mob.GetComponent<Creature>();
            if (creature == null || !creature.hp.alive)
            {
                continue;
            }

            if (_skillDataItem != null && _skillDataItem.damageData != null)
            {
                creature.TakeHit(DamageSystem.CountDamage(_skillDataItem.damageData), null);
            }

            BuffManager buffManager = mob.GetComponent<BuffManager>();
            if (_skillDataItem != null && buffManager != null && creature.hp.alive)
            {
                foreach (Buff buff in _skillDataItem.buffs)
                {
                    buffManager.AddBuff(buff);
                }
            }
        }

        if (explosionPrefab != null)
        {
            ParticleHelper.instance.Show(explosionPrefab, _dest, 1f);
        }

        Destroy(gameObject);
    }
}
