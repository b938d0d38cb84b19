/*
 * Fades the mob's Spine skeleton out, keeps it hidden, then fades it back in. Execute drives three
 * states: enterStealth moves alpha toward hidePercentage, InStealth waits duration seconds, and
 * exitStealth moves alpha back to 1. CheckExit ends the action once the fade-in time has passed,
 * and Exit restores full opacity.
 */
using UnityEngine;
using Spine.Unity;

public class Stealth : MobAction {
	public float duration = 1f; //怪物淡出后，再淡入需要等待的时间
	float _enterDuration = 1f;	//怪物淡出的时间

	public float hidePercentage; //隐身时的透明度

	float nextShowTime;	//下一次显示时间


	float _enterTime;
	float _fromAlpha;
	float _toAlpha;

	enum StealthState {
		enterStealth = 0,
		exitStealth = 1,
		InStealth = 2
	}
	StealthState _state;

	SkeletonAnimation _sa;

	protected override void Awake() {
		_type= MobActionType.Stealth;
	}

	protected override void Start() {
		base.Start ();
		// CheckEnter is not overridden here, so stealth is requested only through this handler
		// whenever a Walk action enters.
		_creature.OnMobActionEnter += OnWalkEnter;

		_sa = GetComponentInChildren<SkeletonAnimation>();
	}

	public override void Enter() {
		// Without a skeleton the stored state is left unchanged, so Execute carries on in whatever
		// state was last set.
		if (_sa == null) {
			Debug.LogWarning("Do stealth on null skeleton");
			return;
		}

		TranslateToState(StealthState.enterStealth);
	}

	public override void Exit() {
		_sa.Skeleton.A = 1;
	}

	protected override void CheckExit()
	{
		if (_state == StealthState.exitStealth && Time.time - _enterTime > _enterDuration) {
			StopAndClear();
		}
	}

	void DoStealth() {
		// fadeProgress goes above 1 after the fade time; with the default of 1 s, half a second
		// into a fade from 1 to 0.2 gives alpha 0.6.
		float fadeProgress = (Time.time - _enterTime) / _enterDuration;
		// Mathf.Lerp clamps its fraction, so once the fade time is over the alpha holds at the
		// target.
		_sa.Skeleton.A = Mathf.Lerp (_fromAlpha, _toAlpha, fadeProgress);

		if (_state == StealthState.enterStealth && fadeProgress >= 1) {
			TranslateToState (StealthState.InStealth);
		}
	}

	void TranslateToState(StealthState targetState) {
		ExitState (_state);

		_state = targetState;
		EnterState (_state);
	}

	void ExitState(StealthState state)
	{
	}

	void EnterState(StealthState state )
	{
		// Each fade starts from the current alpha, so an interrupted fade carries on from where it
		// was instead of jumping.
		_fromAlpha = _sa.skeleton.A;
		_enterTime = Time.time;
		

		if (state == StealthState.enterStealth) {
			_toAlpha = hidePercentage;
		}
		else if(state == StealthState.exitStealth) {
			_toAlpha = 1;
		}
		else {
			nextShowTime = Time.time + duration;
		}
	}

	public override void Execute() {
		switch (_state) {
			case StealthState.enterStealth:
				DoStealth ();
				break;
			case StealthState.exitStealth:
				DoStealth ();
				break;
			case StealthState.InStealth:
				if (Time.time > nextShowTime) {
					TranslateToState(StealthState.exitStealth);
				}
				break;
		}
	}

	void OnWalkEnter(MobActionType type) {
		if (type == MobActionType.Walk) {
			_creature.ApplyForExecutingMobAction (this, false);
		}
	}
}
