/*
 * Runs the first-level battle tutorial as a small state machine driven by callbacks from the
 * battle code. OnLevelStart arms it on level 1 and switches off the fairy, the tower and item
 * drops. Each later OnMobsCleared call advances one state: it spawns a training mob, then a
 * summoning mob with a camera zoom and an NPC dialog, and finally restores the disabled systems.
 * Step5 is a retry prompt started from outside. The click hint and the arrow are each held in a
 * field, so at most one of each exists, and every hide call clears its field.
 */
using UnityEngine;
using System.Collections;
using System;
using MTUnity;
using MTUnity.Actions;

public class BattleTutor : MonoBehaviour
{
	public GameObject dummyMobPrefab;
	public MobBasicInfo dummyMobInfo;
	public GameObject summonMobPrefab;
	public MobBasicInfo summonMobInfo;
	[Header("-----------------------------")]
	public GameObject clickAnimPrefab;
	public GameObject arrowPrefab;

	/// <summary>
	/// Moves Disabled, LevelStarted, DummyMobSpawned, SummonMobSpawned, Finished in that order;
	/// only Reset or OnLevelStart put it back to Disabled.
	/// </summary>
	private BattleTutorState _state;
	private BattleController _battleController;
	private GameObject _clickAnim;
	private GameObject _arrow;

	public static BattleTutor Instance
	{
		get
		{
			return SingleObject.Get<BattleTutor>();
		}
	}
	
	void Start()
	{
		_state = BattleTutorState.Disabled;
		_battleController = BattleController.instance;
	}

	public void Reset()
	{
		HideArrow();
		HideClickAnim();
		_state = BattleTutorState.Disabled;
	}

	/// <summary>
	/// Also true in Finished, so the HUD pause button stays blocked until Reset or the next
	/// OnLevelStart.
	/// </summary>
	public bool IsInTutor
	{
		get
		{
			return _state != BattleTutorState.Disabled;
		}
	}
	
	public bool OnLevelStart(int level)
	{
		// Any level above 1 skips the tutorial; level 1 and lower arm it.
		if (level > 1)
		{
			_state = BattleTutorState.Disabled;
			return false;
		}
		_state = BattleTutorState.LevelStarted;
		_battleController.playerFairy.Disable();
		_battleController.tower.Disable();
		BattleItemGenerator.Instance.Disable();
		return true;
	}

	/// <summary>
	/// Each call advances at most one step; in Disabled or Finished nothing changes and the current
	/// state is returned as is.
	/// </summary>
	public BattleTutorState OnMobsCleared()
	{
		if (_state == BattleTutorState.LevelStarted)
		{
			Tracker.Instance.TrackGuide(GuideType.Operation, 1);
			Step1();
			_state = BattleTutorState.DummyMobSpawned;
		}
		else if (_state == BattleTutorState.DummyMobSpawned)
		{
			Tracker.Instance.TrackGuide(GuideType.Operation, 2);
			Step2();
			_state = BattleTutorState.SummonMobSpawned;
		}
		else if (_state == BattleTutorState.SummonMobSpawned)
		{
			Tracker.Instance.TrackGuide(GuideType.Operation, 3);
			_state = BattleTutorState.Finished;
			_battleController.playerFairy.Enable();
			_battleController.tower.Enable();
			BattleItemGenerator.Instance.Enable();
			HideClickAnim();
			HideArrow();
		}
		return _state;
	}

	void Step1()
	{
		var generator = MobWaveGenerator.Instance;
		// Viewport y 1.2 lies above the top edge, so the mob starts off-screen above the right
		// side before z is set to the mob layer.
		var mobPos = Camera.main.ViewportToWorldPoint(new Vector3(0.9f, 1.2f));
		mobPos.z = Z.Mob;
		var mobObj = Instantiate(dummyMobPrefab, mobPos, Quaternion.identity);
		int mobId = generator.GetNextMobId();
		Creature creature = mobObj.GetComponent<Creature>();
		creature.Init(mobId, -1, _battleController.tower.gameObject, dummyMobInfo);
		_battleController.RegisterMob(mobId, mobObj);
		// The hint goes on the right because left is false, and the arrow gets a showup delay of
		// 1.
		ShowClickAnim(false);
		ShowArrow(creature, 1);
	}

	void Step2()
	{
		HideClickAnim();
		HideArrow();
		var generator = MobWaveGenerator.Instance;
		Tower tower = _battleController.tower;
		var mobPos = Camera.main.ViewportToWorldPoint(new Vector3(0f, 1.2f));
		// Places the mob half the tower range to the left of the tower; a tower at x 2 with range
		// 6 gives x -1.
		mobPos.x = tower.transform.position.x - tower.Range * 0.5f;
		mobPos.z = Z.Mob;
		var mobObj = Instantiate(summonMobPrefab, mobPos, Quaternion.identity);
		int mobId = generator.GetNextMobId();
		Creature creature = mobObj.GetComponent<Creature>();
		creature.Init(mobId, -1, _battleController.tower.gameObject, summonMobInfo);
		_battleController.RegisterMob(mobId, mobObj);
		FocusTargetFollower follower = Camera.main.GetComponent<FocusTargetFollower>();
		follower.target = mobObj;
		// Player attacks stay locked while the camera follows the mob and zooms to 70% of its
		// size; the dialog callback releases both.
		_battleController.player.attackLock = true;
		var defaultCameraSize = Camera.main.orthographicSize;
		StartCoroutine(PullCamera(defaultCameraSize * 0.7f, 1));
		// After the 1.5 delay the game is paused behind the NPC dialog; closing it resumes play,
		// shows the left hint and the arrow, returns the camera to the player and zooms back to
		// the saved size.
		this.RunAction(new MTSequence(
			new MTDelayTime(1.5f),
			new MTCallFunc(delegate {
				GameController.ShowNPCBox(LangConfig.Instance.Get("tutor.summon"), delegate {
					_battleController.ResumeGame();
					ShowClickAnim(true);
					ShowArrow(creature, 0.2f, 1f);
					follower.target = _battleController.player.gameObject;
					_battleController.player.attackLock = false;
					StartCoroutine(PullCamera(defaultCameraSize, 1));
				}, false);
				_battleController.PauseGame();
			})
		));
	}

	/// <summary>
	/// Retry prompt started by TutorAttack when its cast completes; on close it resumes play, shows
	/// the left hint again and calls PushAwayMobsWithinTower with 10.
	/// </summary>
	public void Step5()
	{
		_battleController.PauseGame();
		HideClickAnim();
		GameController.ShowNPCBox(LangConfig.Instance.Get("tutor.tryAgain"), delegate {
			_battleController.ResumeGame();
			ShowClickAnim(true);
			BattleController.instance.PushAwayMobsWithinTower(10);
		}, false);
	}

	private void ShowClickAnim(bool left)
	{
		if (_clickAnim != null)
		{
			return;
		}
		// left picks viewport x 0.2, otherwise 0.8, both at 20% height; z is zeroed before the
		// hint is parented to the canvas.
		Vector3 pos = Camera.main.ViewportToWorldPoint(new Vector3(left ? 0.2f : 0.8f, 0.2f));
		pos.z = 0;
		_clickAnim = Instantiate(clickAnimPrefab, pos, Quaternion.identity);
		_clickAnim.transform.SetParent(_battleController.canvas.transform);
	}

	private void HideClickAnim()
	{
		if (_clickAnim != null)
		{
			Destroy(_clickAnim);
			_clickAnim = null;
		}
	}
	
	/// <summary>
	/// Returns without change if an arrow already exists, so a new target is ignored until
	/// HideArrow runs.
	/// </summary>
	private void ShowArrow(Creature mob, float delay, float extraPosY = 0)
	{
		if (_arrow != null)
		{
			return;
		}
		_arrow = Instantiate(arrowPrefab);
		_arrow.transform.SetParent(_battleController.canvas.transform);
		TutorArrow tutorArrow = _arrow.GetComponent<TutorArrow>();
		tutorArrow.target = mob;
		tutorArrow.showupDelay = delay;
		tutorArrow.ExtraPosY = extraPosY;
	}
	
	private void HideArrow()
	{
		if (_arrow != null)
		{
			Destroy(_arrow);
			_arrow = null;
		}
	}

	/// <summary>
	/// Lerps from the size read at the start toward targetSize, and Mathf.Lerp clamps at 1, so once
	/// time reaches duration the size equals the target and the loop ends; going from 5 to 3.5 over
	/// 1 gives 4.25 at 0.5.
	/// </summary>
	IEnumerator PullCamera(float targetSize, float duration)
	{
		float time = 0;
		var size = Camera.main.orthographicSize;
		while (Mathf.Abs(targetSize - Camera.main.orthographicSize) > 0.001f)
		{
			Camera.main.orthographicSize = Mathf.Lerp(size, targetSize, time / duration);
			time += Time.smoothDeltaTime;
			yield return null;
		}
	}
}
