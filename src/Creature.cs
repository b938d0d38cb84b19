using UnityEngine;
using Spine.Unity;
using System.Collections.Generic;

/// <summary>
/// A mob: its HP, body and animation, and the MobActions it is running. Actions ask to run through
/// ApplyForExecutingMobAction, and the running ones are executed here each frame unless the mob is
/// stunned. A pooled mob is set up again by every Init.
/// </summary>
[RequireComponent(typeof(Rigidbody2D))]
[RequireComponent(typeof(HP))]
[RequireComponent(typeof(BuffManager))]
public class Creature : MonoBehaviour
{
    private const int ANIM_TRACK_IDLE = 0;
    private const int ANIM_TRACK_WALK = 1;
    private const int ANIM_TRACK_ATTACK = 2;

    public MobClassType classType;
    public SkeletonAnimation anim;

    [HideInInspector]
    public HP hp;
    [HideInInspector]
    public GameObject target;
    [HideInInspector]
    public Vector2 direction = Vector2.left;

    /// <summary>
    /// Raised after an action has entered, with its type.
    /// </summary>
    public event System.Action<MobActionType> OnMobActionEnter;

    private Dictionary<MobActionType, MobAction> _currentActions = new Dictionary<MobActionType, MobAction>();
    private List<MobAction> _executing = new List<MobAction>();
    private Rigidbody2D _rigidBody;
    private Collider2D _collider;
    private Collider2D _targetCollider;
    private Collider2D _groundCollider;
    private BuffManager _buffManager;
    private OnHit _onHit;
    private int _battleID;
    private int _poolIndex = -1;
    private bool _removing;

    public int BattleID
    {
        get { return _battleID; }
    }

    /// <summary>
    /// Index of the prefab in MobWaveGenerator's pool, or -1 for a mob made outside it.
    /// </summary>
    public int PoolIndex
    {
        get { return _poolIndex; }
    }

    public MobClassType ClassType
    {
        get { return classType; }
    }

    /// <summary>
    /// Set when the mob dies; BattleController then hands it back to MobWaveGenerator.
    /// </summary>
    public bool Removing
    {
        get { return _removing; }
    }

    public Dictionary<MobActionType, MobAction> CurrentActions
    {
        get { return _currentActions; }
    }

    public float SpeedFactor
    {
        get { return _buffManager.GetSpeedFactor(); }
    }

    /// <summary>
    /// Horizontal gap between the mob's collider and its target's; 0 or less when they touch.
    /// </summary>
    public float targetDistance
    {
        get
        {
            if (target == null)
            {
                return float.MaxValue;
            }
            Bounds me = _collider != null ? _collider.bounds : new Bounds(transform.position, Vector3.zero);
            Bounds other = _targetCollider != null ? _targetCollider.bounds : new Bounds(target.transform.position, Vector3.zero);
            return Mathf.Max(other.min.x - me.max.x, me.min.x - other.max.x);
        }
    }

    public bool inAir
    {
        get { return !IsGrounded(); }
    }

    public Vector3 CenterPosition
    {
        get { return _collider != null ? _collider.bounds.center : transform.position; }
    }

    /// <summary>
    /// World box of the skeleton's renderer; the collider's box when there is no drawn art.
    /// </summary>
    public Bounds AnimBounds
    {
        get
        {
            Renderer renderer = anim != null ? anim.GetComponent<Renderer>() : null;
            if (renderer != null && renderer.bounds.size != Vector3.zero)
            {
                return renderer.bounds;
            }
            return _collider != null ? _collider.bounds : new Bounds(transform.position, Vector3.zero);
        }
    }

    /// <summary>
    /// Top middle of AnimBounds, as a local point of this transform.
    /// </summary>
    public Vector3 HPBarPos
    {
        get
        {
            Bounds bounds = AnimBounds;
            return transform.InverseTransformPoint(new Vector3(bounds.center.x, bounds.max.y, transform.position.z));
        }
    }

    void Awake()
    {
        Setup();
    }

    void Setup()
    {
        if (_rigidBody != null)
        {
            return;
        }
        _rigidBody = GetComponent<Rigidbody2D>();
        _collider = GetComponent<Collider2D>();
        _buffManager = GetComponent<BuffManager>();
        _onHit = GetComponent<OnHit>();
        hp = GetComponent<HP>();
        if (anim == null)
        {
            anim = GetComponentInChildren<SkeletonAnimation>();
        }
    }

    /// <summary>
    /// Sets the mob up for a new life: HP, mass and forces from info, no actions nor buffs, idle
    /// and facing the target. poolIndex is -1 for a mob that is not pooled.
    /// </summary>
    public void Init(int id, int poolIndex, GameObject target, MobBasicInfo info)
    {
        Setup();
        _battleID = id;
        _poolIndex = poolIndex;
        _removing = false;
        this.target = target;
        _targetCollider = target != null ? target.GetComponent<Collider2D>() : null;
        BattleController battle = BattleController.instance;
        _groundCollider = battle != null && battle.ground != null ? battle.ground.GetComponent<Collider2D>() : null;

        RemoveAllMobActions(MobActionType.None);
        _buffManager.ClearBuffs();

        if (info != null)
        {
            hp.maxHp = info.maxHp;
            if (info.mass > 0)
            {
                _rigidBody.mass = info.mass;
            }
            SetForces(info);
        }
        hp.Reset();
        AddHPBar();

        _rigidBody.isKinematic = false;
        _rigidBody.velocity = Vector2.zero;

        foreach (MobAction action in GetComponents<MobAction>())
        {
            action.Enable();
        }
        Jumper jumper = GetComponent<Jumper>();
        if (jumper != null)
        {
            jumper.Enable();
        }

        if (anim != null)
        {
            anim.state.ClearTracks();
            anim.Skeleton.A = 1;
            anim.state.SetAnimation(ANIM_TRACK_IDLE, "Idle", true);
        }
        Z.Set(gameObject, classType == MobClassType.Boss ? Z.Boss : classType == MobClassType.Elite ? Z.EliteMob : Z.Mob);
        FaceTheTower();
    }

    /// <summary>
    /// Forces of 0 in the info keep the prefab's own.
    /// </summary>
    void SetForces(MobBasicInfo info)
    {
        if (info.walkForce > 0)
        {
            Walk walk = GetComponent<Walk>();
            if (walk != null)
            {
                walk.walkForce = info.walkForce;
            }
            DummyWalk dummyWalk = GetComponent<DummyWalk>();
            if (dummyWalk != null)
            {
                dummyWalk.walkForce = info.walkForce;
            }
        }
        Jump jump = GetComponent<Jump>();
        if (jump != null && info.jumpForce > 0)
        {
            jump.jumpForce = info.jumpForce;
        }
    }

    /// <summary>
    /// A mob without its own HP bar gets the one for its class from MobWaveGenerator, once.
    /// </summary>
    void AddHPBar()
    {
        MobWaveGenerator generator = MobWaveGenerator.Instance;
        if (hp.bar != null || generator == null || generator.hpBarPrefabs == null)
        {
            return;
        }
        HPBarPrefabs prefabs = generator.hpBarPrefabs;
        GameObject prefab = classType == MobClassType.Boss ? prefabs.boss : classType == MobClassType.Elite ? prefabs.elite : prefabs.normal;
        if (prefab == null)
        {
            return;
        }
        GameObject barObj = Instantiate(prefab);
        barObj.transform.SetParent(transform, false);
        barObj.transform.localPosition = HPBarPos;
        hp.bar = barObj.GetComponent<ProgressBar>();
        if (hp.bar != null)
        {
            hp.bar.progress = 1;
        }
    }

    void Update()
    {
        if (_removing || _currentActions.Count == 0 || _buffManager.IsStunned())
        {
            return;
        }

        // A copy, because an action may end itself or another one while executing.
        _executing.Clear();
        _executing.AddRange(_currentActions.Values);
        for (int i = 0; i < _executing.Count; i++)
        {
            MobAction action = _executing[i];
            if (_currentActions.ContainsValue(action))
            {
                action.Execute();
            }
        }
    }

    /// <summary>
    /// Asks to run an action. A running one of the same type is re-entered. byRelation decides by
    /// MobAction's relationship table: the new action stops the running ones it overrides and is
    /// refused by one it rejects. Otherwise it decides by the coexist table and priorities: a running
    /// action that cannot coexist is stopped when the new one has the higher priority, and refuses it
    /// otherwise. Nothing new runs while the mob is stunned or dead.
    /// </summary>
    public bool ApplyForExecutingMobAction(MobAction action, bool byRelation)
    {
        MobAction running;
        if (_currentActions.TryGetValue(action.Type, out running))
        {
            running.ReEnter();
            return true;
        }
        if (_removing || _buffManager.IsStunned())
        {
            return false;
        }

        List<MobAction> stopping = new List<MobAction>();
        foreach (MobAction current in _currentActions.Values)
        {
            if (byRelation)
            {
                if (current.OverrideAction(action))
                {
                    stopping.Add(current);
                }
                else if (action.RejectAction(current))
                {
                    return false;
                }
            }
            else if (!action.CanCoexistWith(current))
            {
                if (!action.HasHigherPriorityThan(current))
                {
                    return false;
                }
                stopping.Add(current);
            }
        }

        for (int i = 0; i < stopping.Count; i++)
        {
            RemoveMobAction(stopping[i].Type);
        }

        _currentActions.Add(action.Type, action);
        action.Enter();
        if (OnMobActionEnter != null)
        {
            OnMobActionEnter(action.Type);
        }
        return true;
    }

    public bool IsDoingAction(MobActionType type)
    {
        return _currentActions.ContainsKey(type);
    }

    public bool HasNoMobAction()
    {
        return _currentActions.Count == 0;
    }

    /// <summary>
    /// Ends the running action of that type, if any.
    /// </summary>
    public void RemoveMobAction(MobActionType type)
    {
        MobAction action;
        if (_currentActions.TryGetValue(type, out action))
        {
            _currentActions.Remove(type);
            action.Exit();
        }
    }

    /// <summary>
    /// Ends the running actions of that type; None ends them all.
    /// </summary>
    public void RemoveAllMobActions(MobActionType type)
    {
        if (type != MobActionType.None)
        {
            RemoveMobAction(type);
            return;
        }
        List<MobActionType> types = new List<MobActionType>(_currentActions.Keys);
        for (int i = 0; i < types.Count; i++)
        {
            RemoveMobAction(types[i]);
        }
    }

    /// <summary>
    /// Ends every action and keeps the mob from starting new ones, as at the end of a battle;
    /// the next Init lets it act again.
    /// </summary>
    public void StopAllMobActions()
    {
        foreach (MobAction action in GetComponents<MobAction>())
        {
            action.Disable();
        }
        Jumper jumper = GetComponent<Jumper>();
        if (jumper != null)
        {
            jumper.Disable();
        }
        RemoveAllMobActions(MobActionType.None);
        _rigidBody.velocity = new Vector2(0, _rigidBody.velocity.y);
    }

    /// <summary>
    /// Takes the damage and shows it; a living mob reacts through OnHit, and one with no HP left
    /// dies. attacker is null for damage from skills and spells.
    /// </summary>
    public void TakeHit(DamageResultData damage, GameObject attacker)
    {
        if (_removing || !hp.alive || damage == null)
        {
            return;
        }

        hp.TakeHit(damage.damageValue);
        PopDamageText(damage);

        if (!hp.alive)
        {
            Die();
        }
        else if (_onHit != null)
        {
            ApplyForExecutingMobAction(_onHit, false);
        }
    }

    void PopDamageText(DamageResultData damage)
    {
        BattleController battle = BattleController.instance;
        if (battle == null)
        {
            return;
        }
        string text = Mathf.CeilToInt(damage.damageValue).ToString();
        Vector3 pos = transform.TransformPoint(HPBarPos);
        // The player's damage shows white; a mob's blow on other mobs shows red.
        battle.PopCombatText(pos, text, damage.fromAlly ? Color.white : Color.red, 1.0f);
    }

    /// <summary>
    /// Drops the mob's loot and flags it for removal; its actions and buffs end here.
    /// </summary>
    void Die()
    {
        _removing = true;
        RemoveAllMobActions(MobActionType.None);
        _buffManager.ClearBuffs();
        BattleItemGenerator.Instance.GenerateItemFromMob(CenterPosition, classType);
    }

    public bool IsGrounded()
    {
        if (_groundCollider != null && _collider != null)
        {
            return _collider.IsTouching(_groundCollider);
        }
        return HasAlmostNoVelocityY();
    }

    public bool HasAlmostNoVelocityY()
    {
        return Mathf.Abs(_rigidBody.velocity.y) < 0.05f;
    }

    /// <summary>
    /// Turns the mob toward its target; only the skeleton is mirrored, the body keeps its scale.
    /// </summary>
    public void FaceTheTower()
    {
        if (target == null)
        {
            return;
        }
        direction = target.transform.position.x >= transform.position.x ? Vector2.right : Vector2.left;
        if (anim != null)
        {
            Vector3 scale = anim.transform.localScale;
            scale.x = Mathf.Abs(scale.x) * direction.x;
            anim.transform.localScale = scale;
        }
    }

    public void AnimStartWalk()
    {
        if (anim != null)
        {
            anim.state.SetAnimation(ANIM_TRACK_WALK, "Walk", true);
        }
    }

    public void AnimStopWalk()
    {
        if (anim != null)
        {
            anim.state.ClearTrack(ANIM_TRACK_WALK);
        }
    }

    public void AnimAttack()
    {
        if (anim != null)
        {
            anim.state.SetAnimation(ANIM_TRACK_ATTACK, "Attack", true);
        }
    }

    public void AnimStopAttack()
    {
        if (anim != null)
        {
            anim.state.ClearTrack(ANIM_TRACK_ATTACK);
        }
    }
}
