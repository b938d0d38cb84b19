/*
 * Controls the player hero: a tap-driven horizontal dash attack, skill release and per-frame
 * position and scale upkeep. Attack checks its gates, then applies a dash impulse, sets _dashing
 * and schedules DoAttack 0.1 s later. If the hero touches a Mob first, OnCollisionEnter2D cancels
 * that schedule and lands the hit at once. DoAttack damages living mobs within _attackRange in the
 * facing direction and can trigger the bomb. damageData is rebuilt by UpdateInfo on Reset and
 * whenever the hero level changes. ReleaseSkill either switches skill components on or spawns
 * pooled NaturePower objects, which are tracked until their end event returns them to the pool.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;

[RequireComponent(typeof(BuffManager))]
public class Hero : MonoBehaviour
{
    public SkeletonAnimation anim;
    public GameObject attackEnd;
    public float speed;
    public float bounceBackSpeed;
    public DamageData damageData;
    public GameObject naturePowerPerfab;
    public HeroSkillType weaponSkillType;
    public CdController operateIntervalLimit;
    public bool attackLock;

    /// <summary>
    /// Facing direction, set to right in Awake; its x sign drives the dash impulse, the facing
    /// scale and where attacks and bombs land.
    /// </summary>
    private Vector2 _direction;
    private Rigidbody2D _rigidBody;
    /// <summary>
    /// Read once in Awake as the absolute world x of attackEnd, so it is a distance measured from
    /// world x 0 at that moment.
    /// </summary>
    private float _attackRange;
    private BuffManager _buffMan;
    private BombSkill _bombSkill;
    private ViolentSkill _violentSkill;
    private FreezeSkill _freezeSkill;
    private BlackHoleSkill _blackHoleSkill;
    private ComboAnimator _comboAnimator;
    /// <summary>
    /// Height captured in Start after Z.Set; Update writes it back every frame so the hero keeps
    /// this y.
    /// </summary>
    private float _y;
    /// <summary>
    /// True from Attack until the first Mob collision or the scheduled DoAttack, whichever comes
    /// first; both paths clear it so one dash hits once.
    /// </summary>
    private bool _dashing;
    private ObjectPool _objectPool;
    /// <summary>
    /// Pooled HolyShield objects still running; OnNaturePowerEnd removes each one, and TempClear
    /// ends all that remain.
    /// </summary>
    private List<GameObject> naturePowerGameObjects = new List<GameObject>();
    /// <summary>
    /// Spine track indices: Idle loops on track 0 from Start, and Reset clears track 1.
    /// </summary>
    private const int ANIM_TRACK_IDLE = 0;
    private const int ANIM_TRACK_MOVE = 1;


    public Vector2 Direction
    {
        get
        {
            return _direction;
        }
    }

    /// <summary>
    /// Vertical speed above 0.1 counts as airborne, and Attack is refused while it holds.
    /// </summary>
    public bool inAir
    {
        get
        {
            return Mathf.Abs(_rigidBody.velocity.y) > 0.1f;
        }
    }

    /// <summary>
    /// Rebuilds damageData from zero on every call: hero level damage, plus the current weapon's
    /// hero attack data when a weapon exists. HeroLevel must be from 1 to the last configured
    /// level; otherwise GetLevelInfo returns null and the member access throws. With no weapon,
    /// HeroSkillType.Undefined and a cd of 0 go to the skill manager.
    /// </summary>
    void UpdateInfo()
    {
        var user = User.Instance;
        var heroConfig = Config.Get<HeroConfig>();

		//	Get hero attack info
        var weaponConfig = Config.Get<WeaponConfig>();
        var weaponInfo = weaponConfig.GetWeaponInfo(user.CurrWeaponType);
        damageData = new DamageData(0, 0, 0, 0);
        damageData.AddData(heroConfig.GetLevelInfo(user.HeroLevel).attackData.damage);
        weaponSkillType = HeroSkillType.Undefined;
        float heroSkillCd = 0;
        if (weaponInfo != null)
        {
            var weaponBaseInfo = weaponInfo.GetWeaponBaseInfo(user.GetWeaponLevel(weaponInfo.type));
            damageData.AddData(weaponBaseInfo.GetAttackDataByAttackerType(AttackerType.Hero));
            weaponSkillType = weaponInfo.skillType;
            heroSkillCd = weaponBaseInfo.heroSkillCd;
        }

		//	Need to release another attack skill?
        BattleController.instance.skillManager.UpdateHeroSkill(weaponSkillType, heroSkillCd);
    }

    /// <summary>
    /// Sums the same level and weapon data as UpdateInfo, but touches no instance state or skill
    /// manager, so it can be called with no Hero present; the result is CountBaseHarm of the summed
    /// base harm.
    /// </summary>
    public static float GetHeroFinalDamage()
    {
        var user = User.Instance;
        var heroConfig = Config.Get<HeroConfig>();

        //	Get hero attack info
        var attackData = new DamageData(0, 0, 0, 0);
        attackData.AddData(heroConfig.GetLevelInfo(user.HeroLevel).attackData.damage);
        var weaponConfig = Config.Get<WeaponConfig>();
        var weaponInfo = weaponConfig.GetWeaponInfo(user.CurrWeaponType);
        if (weaponInfo != null)
        {
            var weaponBaseInfo = weaponInfo.GetWeaponBaseInfo(user.GetWeaponLevel(weaponInfo.type));
            attackData.AddData(weaponBaseInfo.GetAttackDataByAttackerType(AttackerType.Hero));
        }

        return attackData.baseHarm.CountBaseHarm();
    }

    /// <summary>
    /// Skill components and the pool are fetched without checks; every later use of the skill
    /// components tests for null, so each skill is optional. ComboAnimator comes from the anim
    /// object, not this one.
    /// </summary>
    void Awake()
    {
        _bombSkill = GetComponent<BombSkill>();
        _violentSkill = GetComponent<ViolentSkill>();
        _freezeSkill = GetComponent<FreezeSkill>();
        _blackHoleSkill = GetComponent<BlackHoleSkill>();
        _comboAnimator = anim.GetComponent<ComboAnimator>();
        _objectPool = GetComponent<ObjectPool>();
        _rigidBody = GetComponent<Rigidbody2D>();
        _direction = Vector2.right;
        _attackRange = Mathf.Abs(attackEnd.transform.position.x);
        _buffMan = GetComponent<BuffManager>();
    }

    /// <summary>
    /// Only a dash that touches an object tagged Mob counts. Example of the bounce: direction.x 1,
    /// bounceBackSpeed 5 and mass 2 give an x impulse of -10.
    /// </summary>
    void OnCollisionEnter2D(Collision2D coll)
    {
        if (_dashing && coll.gameObject.tag == "Mob")
        {
            // The hit lands now instead of from the dash's Invoke, so the dash hits once.
            CancelInvoke();
            DoAttack();
            _comboAnimator.OnHit();
            
            //	Make sure to deny the resulting velocity occurs in the body
            _rigidBody.AddForce(new Vector2(-1 * _direction.x * bounceBackSpeed * _rigidBody.mass, 0), ForceMode2D.Impulse);

            //	We need to set dashing to false here, because multiple collision event maybe trigger in one onDashStart action
            _dashing = false;
        }
    }

    void Start()
    {
        // Z.Set returns the adjusted position, and its y becomes the height that Update enforces.
        var pos = Z.Set(gameObject, Z.Hero);
        _y = pos.y;
        
        _dashing = false;

        anim.state.SetAnimation(ANIM_TRACK_IDLE, "Idle", true);

        // Hero level changes rerun UpdateInfo through OnLevelChange; OnDestroy removes the same
        // listener.
        UIData.AddListener(UIDataProp.HeroLevel, OnLevelChange);
    }

    void OnDestroy()
    {
        UIData.RemoveListener(UIDataProp.HeroLevel, OnLevelChange);
    }

    void Update()
    {
        // Forces y back to _y each frame, so only horizontal motion lasts.
        var pos = transform.position;
        pos.y = _y;
        transform.position = pos;

        UpdateScale();
    }

    void OnLevelChange(object value)
    {
        UpdateInfo();
    }

#region Violent Skill
    /// <summary>
    /// The three multipliers below read the ViolentSkill fields of their names; each returns 1
    /// while the skill is inactive.
    /// </summary>
    float GetSpeedTimes()
    {
        // Not called by any code in this class; the dash uses speed without this multiplier.
        var result = 1f;

        if (null != _violentSkill && _violentSkill.Active)
        {
            result *= _violentSkill.speedTimes;
        }

        return result;
    }

    float GetAttackTimes()
    {
        var result = 1f;

        if (null != _violentSkill && _violentSkill.Active)
        {
            result *= _violentSkill.attackTimes;
        }

        return result;
    }

    float GetScaleTimes()
    {
        var result = 1f;

        if (null != _violentSkill && _violentSkill.Active)
        {
            result *= _violentSkill.scaleTimes;
        }

        return result;
    }

    /// <summary>
    /// Keeps the facing sign of scale.x and applies the scale multiplier; scale.x of zero would
    /// divide by zero.
    /// </summary>
    void UpdateScale()
    {
        // Example: localScale.x of -1 and scaleTimes 1.5 give (-1.5, 1.5, 1.5), since the whole
        // vector is multiplied, not only x.
        transform.localScale = new Vector3(transform.localScale.x / Mathf.Abs(transform.localScale.x), 1, 1) * GetScaleTimes();
    }
#endregion

    /// <summary>
    /// Places the bomb _attackRange ahead in the facing direction: hero x 2, range 3 and
    /// direction.x -1 give x = -1.
    /// </summary>
    void BombSkillAttack()
    {
        Vector3 pos = transform.position;
        pos.x += _attackRange * _direction.x;
        _bombSkill.Trigger(damageData, pos, _direction);
    }

    /// <summary>
    /// Returns the hero to x 0 at rest, clears the move track and buffs, unlocks attacks and
    /// re-arms the interval limiter. With updateInfo, damageData is rebuilt before TempClear resets
    /// skill state.
    /// </summary>
    public void Reset(bool updateInfo = true)
    {
		anim.state.ClearTrack(ANIM_TRACK_MOVE);

        _rigidBody.velocity = Vector2.zero;

        var pos = transform.position;
        pos.x = 0;
        transform.position = pos;

        operateIntervalLimit.ResetActiveTime();
        operateIntervalLimit.Active = true;

        attackLock = false;

        if (_buffMan != null)
        {
            _buffMan.ClearBuffs();
        }

        if (updateInfo)
        {
            UpdateInfo();
            TempClear();
        }
    }

    public void TempClear()
    {
        // Walks backwards because OnNaturePowerEnd removes the current entry from this list.
        for (int i = naturePowerGameObjects.Count - 1; i > -1; --i)
        {
            OnNaturePowerEnd(naturePowerGameObjects[i]);
        }

        if (_bombSkill != null)
        {
            _bombSkill.Active = false;
        }

        if (_violentSkill != null)
        {
            _violentSkill.Active = false;
        }

        if (_blackHoleSkill != null)
        {
            _blackHoleSkill.ResetSkill();
        }
    }

    public void Attack(Vector2 direction)
    {
        // The gates run in this order: stun, lock, airborne, interval. The interval timer restarts
        // only when all four pass.
        if(_buffMan.IsStunned())
        {
            return;
        }

        if (attackLock)
        {
            return;
        }

        if (inAir)
        {
            return;
        }

        if (!operateIntervalLimit.Finished())
        {
            return;
        }

        operateIntervalLimit.UpdateActiveTime();

        SoundManager.Instance.PlayRandomSound(SoundManager.Instance.heroAttack);

        // Turning resets the combo chain; scale x takes direction.x as-is, times the scale
        // multiplier.
        if (!_direction.Equals(direction))
        {
            _direction = direction;
            transform.localScale = new Vector3(direction.x, 1, 1) * GetScaleTimes();
            _comboAnimator.Reset();
        }

        // Example: speed 10 with a SlowDown factor of 0.5 and mass 2 gives an x impulse of 10.
        var speed = this.speed;
        var buff = _buffMan.GetBuff(BuffType.SlowDown) as SlowDownBuff;
        if (buff != null)
        {
            speed *= buff.speedFactor;
        }
        _rigidBody.AddForce(new Vector2(_direction.x * speed * _rigidBody.mass, 0 ), ForceMode2D.Impulse);

        _comboAnimator.DoAction();

        _dashing = true;

        // Lands the hit 0.1 s later unless a Mob collision during the dash cancels this and hits
        // first.
        Invoke("DoAttack", 0.1f);
    }

    /// <summary>
    /// Called from a collision during a dash or else from the Invoke; hits only mobs still alive.
    /// </summary>
    void DoAttack()
    {
        // Each returned entry is cast to GameObject and its Creature is used unchecked, so each
        // result must carry one. Damage is computed separately for each living creature.
        ArrayList result = BattleController.instance.GetMobsAlongDirection(transform.position.x, _direction, _attackRange);
        for (int i = 0; i < result.Count; ++i)
        {
            Creature creature = ((GameObject)result[i]).GetComponent<Creature>();
            if (creature.hp.alive)
            {
                DamageResultData data = DamageSystem.CountDamage(damageData);
                // Damage is scaled by the skill's attack multiplier.
                data.damageValue = data.damageValue * GetAttackTimes();
                creature.TakeHit(data, gameObject);
            }
        }

        // While the bomb skill is Active, every landed attack also drops a bomb ahead of the hero.
        if (null != _bombSkill && _bombSkill.Active)
        {
            BombSkillAttack();
        }

        // Clearing the flag stops a later collision in the same dash from hitting again.
        _dashing = false;
    }
    
    /// <summary>
    /// Explosion and Enrage only switch their components on, and their effects show in DoAttack,
    /// UpdateScale and GetAttackTimes. The other three get a fresh DamageData with only base harm
    /// and its append rate, and the last two arguments set to 0. Any other type does nothing.
    /// </summary>
    public void ReleaseSkill(HeroSkillType skillType)
    {
        switch (skillType)
        {
            case HeroSkillType.Explosion:
            {
                if (_bombSkill != null)
                {
                    _bombSkill.Active = true;
                }
            }
            break;
            case HeroSkillType.Enrage:
            {
                if (_violentSkill != null)
                {
                    _violentSkill.Active = true;
                }
            }
            break;
            case HeroSkillType.Freeze:
            {
                if (_freezeSkill != null)
                {
                    _freezeSkill.ReleaseSkill(new DamageData(damageData.baseHarm.baseHarm, damageData.baseHarm.baseHarmAppendRate, 0, 0));
                }
            }
            break;
            case HeroSkillType.HolyShield:
            {
                if (naturePowerPerfab != null)
                {
                    var np = _objectPool.GetObjectForType(naturePowerPerfab.name, false);
                    // Tracked even if the object has no NaturePower component, so TempClear can
                    // still return it to the pool.
                    naturePowerGameObjects.Add(np);
                    np.transform.position = transform.position;
                    var naturePower = np.GetComponent<NaturePower>();
                    if (null != naturePower)
                    {
                        naturePower.DamageBase = new DamageData(damageData.baseHarm.baseHarm, damageData.baseHarm.baseHarmAppendRate, 0, 0);
                        // Unsubscribed again in OnNaturePowerEnd so a reused pool object does not
                        // call back twice.
                        naturePower.endDelegate += OnNaturePowerEnd;
                        naturePower.Trigger();
                    }

                    SoundManager.Instance.PlaySound(SoundManager.Instance.skillHolyShield);
                }
            }
            break;
            case HeroSkillType.BlackHole:
            {
                if (_blackHoleSkill != null)
                {
                    _blackHoleSkill.ReleaseSkill(new DamageData(damageData.baseHarm.baseHarm, damageData.baseHarm.baseHarmAppendRate, 0, 0));
                }
            }
            break;
        }
    }
    
    /// <summary>
    /// Ends a shield: detaches this handler, drops it from the tracked list and returns it to the
    /// pool. A null object is ignored.
    /// </summary>
    void OnNaturePowerEnd(GameObject np)
    {
        if (np != null)
        {
            var naturePower = np.GetComponent<NaturePower>();
            if (null != naturePower)
            {
                naturePower.endDelegate -= OnNaturePowerEnd;
            }

            naturePowerGameObjects.Remove(np);
            _objectPool.PoolObject(np);
        }
    }
}
