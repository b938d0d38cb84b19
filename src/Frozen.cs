/*
 * Stun-type buffs. StunBuff carries the Stun action type that BuffManager.IsStunned checks, and on
 * start it strips FreeFly mob actions from a Creature owner. FrozenBuff adds an ice effect sized
 * to the owner's animation, a freeze sound, and optional damage on start and on timed end.
 * HolePowerBuff keeps the body kinematic and slides the owner to a target point within a fixed
 * time, then deals damage when its time runs out.
 */
using UnityEngine;
using Spine.Unity;

public class StunBuff : Buff 
{
    /// <summary>
    /// The BuffType is chosen by the caller, so plain stuns and the subclasses all share one action
    /// type.
    /// </summary>
    public StunBuff(BuffType type, float duration)
        : base(BuffActionType.Stun, type, duration)
    {
    }

    /// <summary>
    /// Does not call the base hook. Stun buffs are always timed, so there is no area collider to
    /// look up.
    /// </summary>
    public override void OnBuffStart(GameObject owner)
    {
        if (null != owner)
        {
            Creature creature = owner.GetComponent<Creature>();
            if (null != creature)
            {
                creature.RemoveAllMobActions(MobActionType.FreeFly);
            }
        }
    }
}

public class FrozenBuff : StunBuff
{
    private DamageResultData _startDamage;
    private DamageResultData _endDamage;
    private GameObject _ice;

    public FrozenBuff(float duration, DamageResultData startDamage = null, DamageResultData endDamage = null)
        : base(BuffType.Frozen, duration)
    {
        this._startDamage = startDamage;
        this._endDamage = endDamage;
    }

    public override void OnBuffStart(GameObject owner)
    {
        base.OnBuffStart(owner);

        if (null != owner)
        {
            SkeletonAnimation anim = Helper.GetAnimFromCreatureOrHero(owner);
            if (anim != null)
            {
                ParticleHelper particleHelper = ParticleHelper.instance;

                // The effect is created at the origin and then parented with its local position
                // kept, so it sits at the animation's origin.
                _ice = particleHelper.Show(particleHelper.effectIce, Vector3.zero, 1.0f);
                _ice.transform.SetParent(anim.transform, false);

                // Scale particle with object's size.
                //
                ParticleScaler scaler = _ice.GetComponent<ParticleScaler>();
                if (scaler != null)
                {
                    Vector3 objSize = anim.GetComponent<Renderer>().bounds.size;
                    // Dividing the particle's size by its current scale gives its size at scale 1.
                    Vector3 particleSize = _ice.GetComponentsInChildren<Renderer>()[0].bounds.size / _ice.transform.localScale.y;
                    
                    // Scales by the larger ratio plus 25%. For example, a 2×4 object and a 1×1
                    // effect give max(2, 4) × 1.25 = 5.
                    scaler.particleScale = Mathf.Max( objSize.x / particleSize.x, objSize.y / particleSize.y ) * 1.25f;
                }

                SoundManager.Instance.PlaySound(SoundManager.Instance.freeze);
            }
            

            Creature creature = owner.GetComponent<Creature>();
            // Start damage applies only to a living Creature, and only when a start damage was
            // given.
            if (null != creature && _startDamage != null && creature.hp.alive)
            {
                creature.TakeHit(_startDamage, null);
                creature.RemoveAllMobActions(MobActionType.None);
            }
        }
    }

    public override void OnBuffEnd(GameObject owner, bool timeOver)
    {
        if (_ice != null)
        {
            // The ice is returned to the pool on any end, including ClearBuffs, so the effect is
            // removed however the buff ends.
            ParticleHelper.instance.PoolParticle(_ice);
            _ice = null;
        }


        // End damage, the ice burst and the thaw sound happen only when time ran out, not when
        // buffs are cleared.
        if (null != owner && timeOver)
        {
            Creature creature = owner.GetComponent<Creature>();
            if (null != creature && _endDamage != null && creature.hp.alive)
            {
                creature.TakeHit(_endDamage, null);
                ParticleHelper.instance.Show(ParticleHelper.instance.effectIceBomb, owner.transform.position, 1.5f);
            }

            SoundManager.Instance.PlaySound(SoundManager.Instance.unfreeze);
        }
    }
}

public class HolePowerBuff : StunBuff
{
    private DamageResultData _endDamage;
    private float _moveTimeLength;
    private Vector3 _targetPosition;
    private float _moveStartTime;

    public HolePowerBuff(float duration, float moveTimeLength, Vector3 targetPosition, DamageResultData endDamage)
        : base(BuffType.HolePower, duration)
    {
        // Travel time is capped at the buff length; for example, 2 s of travel in a 1 s buff
        // becomes 1 s.
        this._moveTimeLength = Mathf.Min(moveTimeLength, duration);
        this._targetPosition = targetPosition;
        this._endDamage = endDamage;
        // Travel time is counted from when the buff is constructed, not from when it is added.
        this._moveStartTime = Time.time;
    }

    public override void OnBuffStart(GameObject owner)
    {
        base.OnBuffStart(owner);

        if (null != owner)
        {
            Rigidbody2D body = owner.GetComponent<Rigidbody2D>();
            if (body != null)
            {
                body.isKinematic = true;
            }
        }
    }

    public override void OnBuffUpdate(GameObject owner)
    {
        if (null != owner)
        {
            float now = Time.time;
            float stopTime = _moveStartTime + _moveTimeLength;

            Vector3 diff = _targetPosition - owner.transform.position;
            if (now < stopTime)
            {
                // Each frame moves the fraction deltaTime / time-left of the remaining gap, which
                // reaches the target exactly at stopTime. For example, a 0.1 s frame with 0.5 s
                // left covers a fifth of the gap.
                owner.transform.Translate(diff * Time.deltaTime / (stopTime - now), Space.World);
            }
            else
            {
                // After the travel time the owner is held on the target every frame.
                owner.transform.Translate(diff, Space.World);
            }
        }
    }

    public override void OnBuffEnd(GameObject owner, bool timeOver)
    {
        if (null != owner)
        {
            Rigidbody2D body = owner.GetComponent<Rigidbody2D>();
            if (body != null)
            {
                body.isKinematic = false;
            }

            if (timeOver)
            {
                Creature creature = owner.GetComponent<Creature>();
                if (null != creature && creature.hp.alive)
                {
                    // Only a timed end on a living creature deals the end damage.
                    creature.TakeHit(_endDamage, null);
                }
            }
        }
    }
}
