/*
 * Base component for one mob behaviour. Every frame an enabled action checks whether its type is
 * in the creature's CurrentActions: it polls CheckExit while the type is there and CheckEnter
 * while it is not. Subclasses set _type in Awake, and Start caches the Rigidbody2D and Creature
 * before enabling, so polling begins only after Start. Enter, ReEnter, Execute and Exit are empty
 * public hooks, and this class never calls them. Static tables keyed by type hold the priority,
 * the coexistence flag and the reject or override relation, which other code can query for a pair
 * of actions.
 */
using UnityEngine;
using System.Collections.Generic;

/*
 * MobActions 主要用来描述一个怪物的一个动作
 * 不同的怪物有不同的特性(即不同的Actions)，比如: 飞行，移动，跳跃
 * 同一个怪物有不同的状态，比如：
 * 正常降落，正常行走，正常攻击
 * 被塔击中，被火烤
 * 同一个怪物的不同状态同时处于一个物理空间中，所以，需要状态共存机制
 * Abstract states
 * 不同的动作有不同的优先级，需要有优先级机制
*/

[RequireComponent(typeof(Rigidbody2D))]
[RequireComponent(typeof(Creature))]
public class MobAction : MonoBehaviour
{
    /// <summary>
    /// Filled once in the static constructor. A type missing from it makes HasHigherPriorityThan
    /// throw KeyNotFoundException. SummonMobs and Stealth share 6, so neither outranks the other.
    /// </summary>
    private static readonly Dictionary<MobActionType, int> MobActionPriority = new Dictionary<MobActionType, int>();
    static MobAction()
    {
        MobActionPriority.Add(MobActionType.BossSpellGeneral, 20);
        MobActionPriority.Add(MobActionType.OnHit, 8);
        MobActionPriority.Add(MobActionType.Attack, 7);
        MobActionPriority.Add(MobActionType.SummonMobs, 6);
        MobActionPriority.Add(MobActionType.Stealth, 6);
        MobActionPriority.Add(MobActionType.UnderFly, 5);
        MobActionPriority.Add(MobActionType.FreeFly, 4);
        MobActionPriority.Add(MobActionType.Jump, 3);
        MobActionPriority.Add(MobActionType.Walk, 1);
    }

    /// <summary>
    /// A 9 by 9 table indexed as [this type, other type] by the enum's integer value, so only
    /// values 0 to 8 can be looked up. It is not symmetric, so the order of the two actions
    /// matters.
    /// </summary>
    private static readonly bool[,] MobActionCoexist ={ { false, false, false, false, false, true, true, false, false},
                                                        { false, false, false, false, true, true, false, true, false },
                                                        { false, false, false, false, false,true,false, false, false },
                                                        { false, false, false, false, false, true, false,  true, false },
                                                        { false, true, false, false, false, true, false, false, false },
                                                        { true, false, true, true, true, false, false, false, false },
                                                        { true, true, true, true, true, true, false, true, true },
                                                        { false, true, false, true, false, false, false, true , false },
                                                        { false, false, false, false, false, false, false, false, false}};

    /// <summary>
    /// Undefine is equal to neither Rejected nor Override, so RejectAction and OverrideAction both
    /// return false for it, just as they do for Cooexist.
    /// </summary>
    private enum ActRelation { Undefine = -1, Rejected = 0, Cooexist = 1, Override = 2};
    /// <summary>
    /// Also 9 by 9 and indexed by the enum's integer value. RejectAction reads row this type,
    /// column other type, while OverrideAction reads row other type, column this type.
    /// </summary>
    private static readonly ActRelation[,] MobActRelationshipTable = {
        {ActRelation.Rejected, ActRelation.Override, ActRelation.Override, ActRelation.Undefine, ActRelation.Undefine, ActRelation.Cooexist, ActRelation.Override, ActRelation.Override, ActRelation.Override },
        {ActRelation.Rejected, ActRelation.Rejected, ActRelation.Rejected, ActRelation.Rejected, ActRelation.Cooexist,ActRelation.Cooexist, ActRelation.Rejected, ActRelation.Cooexist, ActRelation.Rejected },
        {ActRelation.Rejected, ActRelation.Override, ActRelation.Rejected, ActRelation.Undefine, ActRelation.Rejected, ActRelation.Cooexist, ActRelation.Rejected, ActRelation.Override, ActRelation.Rejected },
        {ActRelation.Undefine, ActRelation.Override, ActRelation.Undefine, ActRelation.Undefine, ActRelation.Undefine, ActRelation.Cooexist, ActRelation.Cooexist, ActRelation.Cooexist, ActRelation.Override },
        {ActRelation.Undefine, ActRelation.Cooexist, ActRelation.Override, ActRelation.Undefine, ActRelation.Undefine, ActRelation.Cooexist, ActRelation.Cooexist, ActRelation.Override, ActRelation.Override},
        {ActRelation.Cooexist, ActRelation.Cooexist, ActRelation.Cooexist, ActRelation.Cooexist, ActRelation.Cooexist, ActRelation.Rejected, ActRelation.Override, ActRelation.Override, ActRelation.Override},
        {ActRelation.Rejected, ActRelation.Rejected, ActRelation.Rejected, ActRelation.Cooexist, ActRelation.Rejected, ActRelation.Rejected, ActRelation.Rejected, ActRelation.Rejected, ActRelation.Rejected },
        {ActRelation.Rejected, ActRelation.Cooexist, ActRelation.Rejected, ActRelation.Cooexist, ActRelation.Rejected, ActRelation.Rejected, ActRelation.Rejected, ActRelation.Cooexist, ActRelation.Override },
        {ActRelation.Rejected, ActRelation.Rejected, ActRelation.Rejected, ActRelation.Cooexist, ActRelation.Rejected, ActRelation.Rejected, ActRelation.Rejected, ActRelation.Rejected, ActRelation.Rejected},
    };

    /// <summary>
    /// Holds the enum's default value until a subclass Awake assigns it. Every lookup below uses it
    /// as the index or key.
    /// </summary>
    protected MobActionType _type;
    public MobActionType Type {
        get { return _type; }
    }

    /// <summary>
    /// Stays false until Start, so Update does nothing before Start has run. Disable pauses polling
    /// but leaves the action in the creature's CurrentActions.
    /// </summary>
    bool _enabled;
    public void Disable() {
        _enabled = false;
    }
    public void Enable() {
        _enabled = true;
    }
    public bool IsEnabled {
        get { return _enabled; }
    }

    protected Rigidbody2D _rigidBody;
    protected Creature _creature;

    protected virtual void Awake()
    {
    }

    /// <summary>
    /// The components are fetched here rather than in Awake, so subclasses must call base.Start
    /// before they use _rigidBody or _creature.
    /// </summary>
    protected virtual void Start () {
		_rigidBody = GetComponent<Rigidbody2D>();
		_creature = GetComponent<Creature>();

		Enable ();
	}

    protected virtual int GetDefaultPriority()
    {
        return 0;
    }

	protected virtual void Update () {
        if (!_enabled)
        {
            return;
        }

        // An entry for this type in CurrentActions means the action is running, so only its end
        // condition is polled.
        if (_creature.CurrentActions.ContainsKey(_type))
        {
            CheckExit();
        }
        else
        {
            CheckEnter();
        }
    }

    protected virtual void CheckEnter()
    {
    }

    protected virtual void CheckExit()
    {
    }

    public virtual void ReEnter()
    {
    }

    public virtual void Enter()
    {
    }

	public virtual void Execute() {
    }

    public virtual void Exit()
    {
    }

    public void StopAndClear()
    {
        // Ending works only through the creature. Once this type's entry is removed, the next
        // Update polls CheckEnter again.
        _creature.RemoveMobAction(_type);
    }

    public bool CanCoexistWith(MobAction action)
    {
        return MobActionCoexist[(int)_type, (int)action._type];
    }

    public bool HasHigherPriorityThan(MobAction action)
    {
        // The comparison is strictly greater, so for two actions of equal priority each returns
        // false.
        return MobActionPriority[_type] > MobActionPriority[action._type];
    }


    public bool RejectAction(MobAction action)
    {
        return MobActRelationshipTable[(int)_type, (int)action._type] == ActRelation.Rejected;
    }

    public bool OverrideAction(MobAction action)
    {
        // Example: with this action of type value 1 and the other of value 0, this reads row 0,
        // column 1, which holds Override, and returns true. RejectAction for the same pair reads
        // row 1, column 0, which holds Rejected.
        return MobActRelationshipTable[(int)action._type, (int)_type] == ActRelation.Override;
    }

}
