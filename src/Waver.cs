/*
 * Each time the CdController's cooldown finishes, picks a random entry from targets, hands it to
 * FocusTargetFollower with zero offset and restarts the cooldown. Setting Active to false stops
 * the switching and clears the follower's target.
 */
using UnityEngine;

[RequireComponent(typeof(FocusTargetFollower))]
public class Waver : MonoBehaviour {

    public GameObject[] targets;
    public CdController changeTargetCdController;

    FocusTargetFollower _targetFollower;

    public bool Active {
        set {
            changeTargetCdController.Active = value;
            if (!value) {
                SetTarget (null);
            }
        }
        get {
            return changeTargetCdController.Active;
        }
    }

	void Start () {
        _targetFollower = GetComponent<FocusTargetFollower>();
	}
	
    void Update () {
        if (changeTargetCdController.Active && changeTargetCdController.Finished()) {
            ChangeTarget ();
            changeTargetCdController.UpdateActiveTime ();
        }
	}

    void ChangeTarget() {
        if (targets.Length > 0) {
            // Random.value lies in [0,1], so CeilToInt gives 0 to Length, and the modulo maps
            // Length back to 0. For example, with 3 targets a value of 0.5 gives ceil(1.5) = 2,
            // and a value of 1.0 gives 3 % 3 = 0.
            int index = Mathf.CeilToInt( Random.value * targets.Length );
            index %= targets.Length;
            SetTarget (targets[index]);
        }
    }

    void SetTarget(GameObject target) {
        // _targetFollower is set only in Start, so a call made before then leaves the follower
        // unchanged.
        if (_targetFollower != null) {
            _targetFollower.SetTarget (target, Vector3.zero);
        }
    }
}
