/*
 * Area-bound buff that lifts its owner's animation by floatHeight while the owner keeps touching
 * the given collider. On start it makes the body kinematic, turns the owner's collider into a
 * trigger and runs a 0.5 second rise. On end it undoes both, and only when it ended by leaving the
 * area does it sink the animation back to its starting height over 0.1 seconds.
 */
using UnityEngine;
using Spine.Unity;
using MTUnity.Actions;

public class FloatBuff : Buff
{
    private float _floatHeight;
    private float _originalY;
    private SkeletonAnimation _anim;

    public FloatBuff(float floatHeight, Collider2D envCollider)
        : base(BuffActionType.Float, BuffType.Float, 0.0f, envCollider)
    {
        this._floatHeight = floatHeight;
    }

    public override void OnBuffStart(GameObject owner)
    {
        Debug.Log("Float start!!!!!");
        // The base hook runs first so _myCollider is set before it is turned into a trigger.
        base.OnBuffStart(owner);

        Rigidbody2D rb = owner.GetComponent<Rigidbody2D>();
        if (rb != null)
        {
            rb.isKinematic = true;
        }

        if (_myCollider != null)
        {
            _myCollider.isTrigger = true;
        }

        _anim = Helper.GetAnimFromCreatureOrHero(owner);
        if (_anim == null)
        {
            return;
        }

        // The local height is saved before the rise, so the return move goes back to it even if
        // the rise was cut short.
        _originalY = _anim.transform.localPosition.y;

        _anim.RunAction(new MTMoveBy(0.5f, new Vector3(0.0f, _floatHeight)));
    }

    public override void OnBuffEnd(GameObject owner, bool timeOver)
    {
        Debug.Log("Float end!!!!!");
        base.OnBuffEnd(owner, timeOver);

        if (owner != null)
        {
            Rigidbody2D rb = owner.GetComponent<Rigidbody2D>();
            if (rb != null)
            {
                rb.isKinematic = false;
            }

            if (_myCollider != null)
            {
                _myCollider.isTrigger = false;
            }

            if (timeOver)
            {
                _anim = Helper.GetAnimFromCreatureOrHero(owner);
                if (_anim == null)
                {
                    return;
                }

                // Moves by the gap to the saved height; for example, a saved height of 0 and a
                // current height of 3 give a move of -3.
                float dy = _originalY - _anim.transform.localPosition.y;
                _anim.RunAction(new MTMoveBy(0.1f, new Vector3(0.0f, dy)));
            }
        }
    }
}
