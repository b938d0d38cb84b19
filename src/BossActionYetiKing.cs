/*
 * Boss jump-and-slam. After a wind-up the boss leaps to a random stage x and hangs in the air, is
 * then driven down, and finally knocks back and freezes the mobs and the hero within reach. Jump
 * schedules Drop at hoverTime and DoStrike STRIKE_DOWN_TIME after that, so the strike lands 0.3
 * seconds after the fall begins. The rigid body stays kinematic from the jump until Drop or Exit,
 * and Exit also cancels any pending step.
 */
using UnityEngine;
using System.Collections;
using Spine.Unity;
using MTUnity.Actions;

public class BossActionYetiKing : BossAction 
{

#region fields

    const float	PRE_JUMP_TIME			= 0.6f;
    const float STRIKE_DOWN_TIME		= 0.3f;

    public float		punchRangeX				= 0;
    public float		bounceSpeed 			= 0;
    public float		freezeTime 				= 0;
    public float        jumpHeightX             = 0;
    public float        hoverTime               = 0;

    SkeletonAnimation   _anim = null;
    float       _punchRange;
    float       _jumpHeight;

#endregion

	void Start () {
        base.Start();
        _anim = _creature.anim;
        // Reach and jump height are multiples of the collider's half size. For example, a
        // half-width of 1.5 with punchRangeX 3 gives 4.5, which is passed as the radius to the
        // strike queries.
        _punchRange = GetComponent<Collider2D>().bounds.extents.x * punchRangeX;
        _jumpHeight = GetComponent<Collider2D>().bounds.extents.y * jumpHeightX;
    }

    #region public

    public override void CastSpell() {
        Invoke("Jump", PRE_JUMP_TIME);
    }

    #endregion

    void Jump()
    {
        // jump high
        float x = Helper.RandomPositionXOnStage();
        float y = transform.position.y + _jumpHeight;
        float z = transform.position.z;
        // The move takes 0.2 seconds. The body is set kinematic in the same call so gravity does
        // not pull it down while it hovers.
        this.RunAction(new MTMoveTo(0.2f, new Vector3(x, y, z)));


        // diable physics
        _rigidBody.isKinematic = true;

        _anim.state.SetAnimation(3, "CastRepeat", true);
        // CastRepeat loops on track 3, and CastEnd is queued to replace it after hoverTime, at the
        // same moment Drop runs.
        _anim.state.AddAnimation(3, "CastEnd", false, hoverTime);

        Invoke("Drop", hoverTime);
        Invoke("DoStrike", hoverTime + STRIKE_DOWN_TIME);
    }


    void Drop()
    {
        _rigidBody.isKinematic = false;
        // An impulse of mass × 200 is a downward velocity change of 200 units per second, whatever
        // the mass.
        _rigidBody.AddForce(Vector2.down * _rigidBody.mass * 200, ForceMode2D.Impulse);
    }

    void DoStrike()
    {
        ArrayList radiatedObjs = BattleController.instance.GetMobsInRadius(transform.position.x, _punchRange);

        Hero hero = BattleController.instance.GetHeroInRadius(transform.position.x, _punchRange);
        if (hero != null)
        {
            radiatedObjs.Add(hero.gameObject);
        }

        for (int i = 0; i < radiatedObjs.Count; i++)
        {
            GameObject go = (GameObject)radiatedObjs[i];
            // The boss can be among the mobs found, so it is skipped.
            if (go == this.gameObject) continue;

            // Random.Range with integers excludes the maximum, so the third argument is from 15 to
            // 59.
            Helper.BounceAway(go, gameObject, Random.Range(15, 60), bounceSpeed);

            BuffManager bm = go.GetComponent<BuffManager>();
            bm.AddBuff(new FrozenBuff(freezeTime));
        }


        // shake
        Shaker shaker = Camera.main.GetComponent<Shaker>();
        shaker.Shake(STRIKE_DOWN_TIME, new Vector2(0.2f, 0.07f));

        OnCastDone();
    }


    #region overrides

    public override void Exit() {
        CancelInvoke();
        // Restores physics in case Exit comes between Jump and Drop, which would otherwise leave
        // the boss kinematic.
        _rigidBody.isKinematic = false;
        base.Exit();
    }

#endregion

}
