/*
 * Drives a timed attack for a creature against a tower. Each frame, Update starts a cast when the
 * creature's target distance is within attackRange and cancels it when it is not. While casting,
 * UpdateProgress turns the time elapsed since _startTime into a 0 to 1 fraction and pushes it to
 * the optional castBar. When that fraction reaches 1, the cast ends, the cooldown clock restarts
 * and the target Tower takes attackPower damage.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
[RequireComponent(typeof(Creature))]
public class Attacker : MonoBehaviour
{
	public float castTime;
	public float castCD;
	public float attackPower;
	public float attackRange;

	public ProgressBar castBar;

	float _startTime;
	float _finishTime;
	bool _casting;
	Tower _target;
	Creature _creature;

	public bool isCasting {
		get {
			return _casting;
		}
	}

	public bool isReadyToCast {
		get {
			return Time.time - _finishTime > castCD && !_casting;
		}
	}

	public bool isTargetInAttackRange {
		get {
			return _creature.targetDistance <= attackRange;
		}
	}

	/// <summary>
	/// Finds the Tower on the creature's target on first use, then keeps returning that cached
	/// Tower for as long as it is non-null.
	/// </summary>
	public Tower target {
		get {
			if (_target == null) {
				_target = _creature.target.GetComponent<Tower>();
			}
			return _target;
		}
	}

	public bool StartCast ()
	{
		if (_casting) {
			return false;
		} else {
			float now = Time.time;
			// The cooldown counts from the last completed cast. For example, with castCD 2 and a
			// cast that finished at 5.0, a new cast can start only once Time.time reaches 7.0.
			if (now - _finishTime < castCD) {
				return false;
			} else {
				_startTime = now;
				_casting = true;
				if (castBar != null) {
					castBar.gameObject.SetActive (true);
				}
				// Sets the castBar to the starting fraction right away instead of waiting for the
				// next Update.
				UpdateProgress ();
				return true;
			}
		}
	}

	/// <summary>
	/// A cancelled cast leaves _finishTime unchanged, so cancelling does not start a new cooldown.
	/// </summary>
	public void ResetCast ()
	{
		if (castBar != null) {
			castBar.gameObject.SetActive (false);
		}
		_casting = false;
	}

	// Use this for initialization
	void Start ()
	{
		_startTime = 0;
		// With _finishTime set to -castCD, the first StartCast at time zero passes the cooldown
		// test.
		_finishTime = -castCD;
		_creature = GetComponent<Creature> ();
		_target = null;
		if (castBar != null) {
			castBar.gameObject.SetActive (false);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (isTargetInAttackRange) {
			if (!_casting) {
				StartCast ();
			}
		} else {
			if (_casting) {
				ResetCast ();
			}
		}

		if (_casting) {
			float now = Time.time;
			float progress = UpdateProgress();
			// Once the fraction reaches 1, the cast is marked finished before onCastDone applies
			// the hit.
			if (progress >= 1f) {
				if (castBar != null) {
					castBar.gameObject.SetActive (false);
				}
				_casting = false;
				_finishTime = now;
				onCastDone ();
			}
		}
	}

	float UpdateProgress ()
	{
		float now = Time.time;
		// For example, with castTime 2 and 0.5 s elapsed, the fraction is 0.25.
		float progress = Mathf.Clamp((now - _startTime) / castTime, 0f, 1f);
		
		if (castBar != null) {
			castBar.progress = progress;
		}

		return progress;
	}

	void onCastDone ()
	{
		target.TakeHit (attackPower);
	}
}
