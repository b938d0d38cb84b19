/*
 * Runs a stationary tower that, once enabled, fires a missile from its diamond bone at a mob from
 * the battle controller each time its attack cooldown finishes. Its attack interval, speed
 * multiplier and base damage come from the tower config entry for the user's current tower level.
 * These values are reloaded on Reset and whenever the TowerLevel UI value changes. Reset restores
 * HP, animation and the glowing ball, then leaves the tower disabled until Enable is called. Die
 * hides the ball and plays the taposui animation once.
 */
using UnityEngine;
using Spine.Unity;

[RequireComponent(typeof(BuffManager))]
public class Tower : MonoBehaviour
{
    public GameObject diamondBone;
    public GameObject missilePrefab;
    public SkeletonAnimation anim;
    public GameObject glowingBall;

    private float _range;

    public float Range { get { return _range; } }

    private HP _hp;
    private DamageData _damageData;
    private CdController _attackCD;
    private bool _enabled;

    public delegate void OnTowerDieEvent();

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
        // Range is half the collider's bounding width; for example, a width of 3 gives 1.5.
        _range = gameObject.GetComponent<Collider2D>().bounds.size.x / 2;
        _hp = GetComponent<HP>();
        _attackCD = new CdController();
        _damageData = new DamageData();
        _damageData.baseHarm = new BaseHarmData(0, 0);
        _enabled = false;

        Z.Set(gameObject, Z.Tower);
    }

    void Start()
    {
        UIData.AddListener(UIDataProp.TowerLevel, this.OnLevelChange);
    }

    void OnDestroy()
    {
        UIData.RemoveListener(UIDataProp.TowerLevel, this.OnLevelChange);

    }

    void Update()
    {
        if (!_enabled)
            return;

        if (_attackCD.Finished())
        {
            var mobs = BattleController.instance.GetMobsInRadius(0f, 8f);
            if (mobs.Count > 0)
            {
                // Only the first entry of the returned collection is targeted.
                var m = mobs[0] as GameObject;
                DoAttack(m.transform.position);
            }

            // This runs whether or not a mob was found, so an empty scan also renews the cooldown
            // timing.
            _attackCD.UpdateActiveTime();
        }
    }

    void OnLevelChange(object value)
    {
        UpdateInfo();
    }

    public void Reset()
    {
        _hp.Reset();

        _attackCD.Active = true;
        _attackCD.UpdateActiveTime();

        anim.state.ClearTracks();
        anim.Skeleton.SetToSetupPose();
        anim.state.AddAnimation(0, "Animations", true, 0f);

        glowingBall.SetActive(true);

        // After a reset the tower stays idle until Enable is called.
        Disable();

        UpdateInfo();
    }

    public void Die()
    {
        glowingBall.SetActive(false);

        anim.state.SetAnimation(0, "taposui", false);
    }

    void UpdateInfo()
    {
        int level = User.Instance.TowerLevel;
        AllyLevelInfo info = Config.Get<TowerConfig>().GetLevelInfo(level);

        info.attackData.speed.GetAttackInterval(out _attackCD.timeLength);
        // Speed is a multiplier, so an append rate of 0.25 gives 1.25.
        _attackCD.Speed = 1 + info.attackData.speed.attackSpeedAppendRate;

        _damageData.baseHarm.baseHarm = info.attackData.damage.baseHarm.baseHarm;
        _damageData.baseHarm.baseHarmAppendRate = info.attackData.damage.baseHarm.baseHarmAppendRate;
    }

    public void TakeHit(float damage)
    {
        _hp.TakeHit(damage);
    }

    void DoAttack(Vector2 attackPosition)
    {
        Vector3 bone_pos = diamondBone.transform.position;
        GameObject missileObj = Instantiate(missilePrefab,  new Vector3(bone_pos.x, bone_pos.y, Z.Effect), Quaternion.identity);
        TowerMissile missile = missileObj.GetComponent<TowerMissile>();
        missile.Active = true;

        SkillDataItem sdi = new SkillDataItem();
        sdi.damageData = _damageData;
        missile.SkillDataItem = sdi;

        missile.SetDest(attackPosition);

        SoundManager.Instance.PlaySound(SoundManager.Instance.towerAttack);
    }
}
