/*
 * Plays a repeating sequence of attack animations on one Spine track, and restarts the sequence
 * when attacks come further apart than resetTimeout. Each DoAction plays the current step,
 * optionally mirrors it on a blade shadow child created on first use, and advances the index.
 * OnHit later shakes the camera with the settings of the step that was played last.
 */
using UnityEngine;
using Spine.Unity;
using System;
using MTUnity;

[Serializable]
public class ComboAction
{
    public string name;
    public float shakeDuration;
    public Vector2 shakeIntensity;
}

[RequireComponent(typeof(SkeletonAnimation))]
public class ComboAnimator : MonoBehaviour
{
    public float       resetTimeout          = 1.0f;
    public ComboAction[]   actionSerial          = null;
    public GameObject      bladeShadowPrefab     = null;
    public int             animTrack             = 1;

    float               _lastActionTime      = 0f;

    int                 _currentAction       = 0;
    int                 _lastAction          = 0;
    SkeletonAnimation   _anim                = null;
    GameObject          _bladeShadow         = null;

    void Start()
    {
        _lastActionTime = 0;
        _currentAction = 0;
        _lastAction = 0;
        _anim = GetComponent<SkeletonAnimation>();
    }

    public void Reset()
    {
        _currentAction = 0;
        _lastAction = 0;
    }

    public void DoAction()
    {
        if (actionSerial.Length == 0) return;

        // The first call compares against time 0. For example, at 0.4 s with a 1 s timeout no
        // reset happens, but the indices already start at 0.
        float dt = Time.time - _lastActionTime;
        if (dt >= resetTimeout)
        {
            // combo time is up, we reset
            Reset();
        }


        ComboAction action = actionSerial[_currentAction];

        _anim.state.ClearTrack(animTrack);
        _anim.state.SetAnimation(animTrack, action.name, false);

        if (bladeShadowPrefab != null)
        {
            if (_bladeShadow == null)
            {
                Debug.Log("ComboAnimator\t_bladeShadow = null");

                // Created once on first use and parented without keeping its world position, so it
                // follows this object.
                _bladeShadow = Instantiate(bladeShadowPrefab);
                _bladeShadow.transform.SetParent(transform, false);
                _bladeShadow.AddComponent<SpineHideObserver>();
            }

            _bladeShadow.GetComponent<SpineHideObserver>().ShowAnimation(action.name);
        }


        _lastAction = _currentAction;
        // Wraps around: with three steps the order is 0, 1, 2, 0. _lastAction keeps the step just
        // played for OnHit.
        _currentAction = (_currentAction + 1) % actionSerial.Length;
        _lastActionTime = Time.time;
    }

    public void OnHit()
    {
        // Uses the step played last, because _currentAction already points at the next one.
        ComboAction action = actionSerial[_lastAction];
        // Steps with a shake duration of zero produce no shake.
        if (action.shakeDuration > 0)
        {
            Shaker shaker = Camera.main.GetComponent<Shaker>();
            shaker.Shake(action.shakeDuration, action.shakeIntensity);
        }
    }
}
