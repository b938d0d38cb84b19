/*
 * Base state for timed or area-bound effects on a game object. A buff built without envCollider
 * ends at a fixed time. One built with it gets end time 0 and lasts while the owner's collider
 * touches that collider, which the buff looks up in OnBuffStart. Subclasses override the start,
 * update and end hooks that BuffManager calls.
 */
using UnityEngine;

public class Buff
{
    private float _endTime;
    protected Collider2D _envCollider;
    protected Collider2D _myCollider;
    private BuffActionType _actionType;
    private BuffType _type;

// Constructor
public Buff(BuffActionType actionType, BuffType type, float duration, Collider2D envCollider=null)
    {
        this._actionType = actionType;
        this._type = type;
        this._envCollider = envCollider;
        if (envCollider == null)
        {
            this._endTime = Time.time + duration;
        }
        else
        {
            this._endTime = 0;
        }
    }


    public float endTime
    {
        get { return _endTime; }
    }

    public bool isEnded
    {
        get
        {
            if (_envCollider == null)
            {
                // Timed mode. Area buffs also take this path once their collider has been
                // destroyed, because Unity's null check is then true and end time 0 has already
                // passed.
                return Time.time >= _endTime;
            }

            if (_myCollider == null)
            {
                // An area buff that has not started yet has no owner collider, so it stays active.
                return false;
            }

            return _envCollider == null || !_myCollider.IsTouching(_envCollider);
        }
    }

    public BuffActionType ActionType
    {
        get { return _actionType; }
    }

    public BuffType type
    {
        get { return _type; }
    }

    public float duration
    {
        // Remaining time, which goes negative once the end time has passed.
        get { return this._endTime - Time.time; }
    }

    public void RefreshTime(float duration)
    {
        // Refreshing only extends: with 1 s left, refreshing to 3 gives 3 s, and with 5 s left the
        // buff keeps its 5 s.
        float timeLeft = _endTime - Time.time;
        if (timeLeft < duration)
        {
            _endTime = Time.time + duration;
        }
    }


	/*! Called before buff takes effect. */
    public virtual void OnBuffStart(GameObject owner)
    {
        if (_envCollider != null && owner != null)
        {
            _myCollider = owner.GetComponent<Collider2D>();
        }
    }

    /*! Called in each frame. */
    public virtual void OnBuffUpdate(GameObject owner)
    {
    }

	/*! Called when buff is cleared. */
    public virtual void OnBuffEnd(GameObject owner, bool timeOver)
    {
    }
}
