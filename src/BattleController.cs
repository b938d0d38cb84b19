/*
 * Runs one battle. PrepareRunGame resets every subsystem, spends a heart on the first run after
 * enabling, and schedules StartRunGame 0.3 seconds later; StartRunGame sets the Running state and
 * starts the stage unless the tutorial claims the level start. While Running, Update reads attack
 * input and drops mobs flagged as Removing from the id-keyed registry. It then checks the tower
 * first and the mob count second, choosing between the fail path, the next wave, the next stage or
 * a win. FailToFinishLevel offers resurrection while turns remain; otherwise End stops items, mobs
 * and UI.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MTUnity;

public class BattleController : MonoBehaviour
{
    public Fairy playerFairy;
    public Hero player;
    public Tower tower;
    public Canvas canvas;
    public GameObject combatTextPrefab;
    public GameObject gameButtons;
    public GameObject ground;
    public UIBattleBasics battleUI;
    public UISkillManager skillManager;
    public UIEnd endUI;
    public UIPauseBox pauseBox;
    public ShowFinalBoss finalBoss;    
    public GameObject mobHolder;
    /// <summary>
    /// Live mobs keyed by the battle id given to RegisterMob. Entries leave in Update once their
    /// Creature is Removing, or all at once in ResetGame.
    /// </summary>
    private Dictionary<int, GameObject> _mobs;
    private GameState _state;
    private bool _firstClient;
    private MoveInputControl _moveInputControl;
    private BattleStats               _stats;
    private BattleStatsTurnBased      _statsTurn;
    private BattleTrackInfo           _trackInfo;
    /// <summary>
    /// Set in OnEnable and cleared by the first PrepareRunGame, so only that first run calls
    /// EnterGame; later runs while enabled do not spend another heart.
    /// </summary>
    private bool                      _firstTimeIn;
    public static BattleController instance
    {
        get { return SingleObject.Get<BattleController>(); }
    }
    public GameState state
    {
        get { return _state; }
    }
    public BattleStats BattleStats
    {
        get { return _stats; }
    }
	public BattleStatsTurnBased BattleStatsOnTurn
	{
		get { return _statsTurn; }
	}
    public BattleTrackInfo BattleTrack
    {
        get { return _trackInfo; }
    }
    public bool Win { get; set; }
    private ObjectPool _combatTextPool;
    private void Awake()
    {
        _mobs           = new Dictionary<int, GameObject>();
        _stats          = new BattleStats();
        _statsTurn      = new BattleStatsTurnBased();
        _trackInfo      = new BattleTrackInfo();
        _moveInputControl = FindObjectOfType(typeof(MoveInputControl)) as MoveInputControl;
        _combatTextPool = GetComponent<ObjectPool>();
        
        GameObject design = GameObject.Find("Design");
        if (design != null)
        {
            Destroy(design);
        }
        InitCameraFocusTarget();
    }

    private void OnEnable()
    {
        _firstTimeIn = true;
        LetCameraFollowHero(true);
    }

    private void OnDisable()
    {
        // Camera.main can be null during teardown; otherwise the camera x and y go back to the
        // origin before following is turned off.
        if (Camera.main == null)
        {
            return;
        }
        Camera.main.transform.position = new Vector3(0.0f, 0.0f, Camera.main.transform.position.z);
        LetCameraFollowHero(false);
    }

    private void LetCameraFollowHero(bool value)
    {
        FocusTargetFollower follower = Camera.main.GetComponent<FocusTargetFollower>();
        if (follower != null)
        {
            follower.enabled = value;
        }
    }

    private void InitCameraFocusTarget()
    {
        Camera camera = Camera.main;
        float resolutionUpperLimit = 0.75f;
        float resolutionLowerLimit = (9.0f / 16.0f);

        // Maps aspect ratio 9:16 (0.5625) to 3.5 and 3:4 (0.75) to 2.5, clamped by Lerp. For
        // example, 0.65625 gives t = 0.5 and a range of 3.0, so wider screens get a tighter ±range
        // limit on camera x.
        float widthToHeight     = (float)Screen.width / Screen.height;        
        float tightenMoveRange  = Mathf.Lerp(3.5f, 2.5f, (widthToHeight - resolutionLowerLimit) / (resolutionUpperLimit - resolutionLowerLimit));
        FocusTargetFollower follower = camera.GetComponent<FocusTargetFollower>();
        follower.positionControl.x.minSelfLimit = -tightenMoveRange;
        follower.positionControl.x.maxSelfLimit = tightenMoveRange;
    }

    private void ResetGame()
    {
        Camera.main.transform.position = new Vector3(0.0f, 0.0f, Camera.main.transform.position.z);
        tower.Reset();
        player.Reset(true);
        playerFairy.Reset();
        _stats           .Reset();
        _trackInfo       .Reset();
        skillManager     .Reset();
        finalBoss        .Reset();

        //Reset MobWaveGenerator before BattleItemGenerator, because we might need some schedule info
        MobWaveGenerator.Instance.Reset();       
        BattleItemGenerator.Instance.Reset(_firstTimeIn);
        BattleTutor.Instance.Reset();

        // Mob objects are destroyed rather than returned to the creature pool. The dictionary is
        // cleared only after the loop, since it cannot change while being enumerated.
        foreach (var item in _mobs)
        {
            Destroy(item.Value);
        }
        _mobs.Clear();

        Helper.findUIText("WaveText").text = string.Empty;

        if (null != _moveInputControl)
        {
            _moveInputControl.Reset();
        }

        InitBackground();
        endUI.Close();
        battleUI.Show();
        Win = false;
    }

    private void OnApplicationPause()
    {
        if (state == GameState.Running)
        {
            ShowPause();
        }        
    }

    private void InitBackground()
    {
        GameObject backgroundHolder = GameObject.Find("Background");
        // Destroy is deferred to the end of the frame, so childCount stays stable in this loop.
        // The new background is chosen by indexing the prefab list with the current level.
        for (int i = 0; i < backgroundHolder.transform.childCount; i++)
        {
            Destroy(backgroundHolder.transform.GetChild(i).gameObject);
        }
        int currentLevel = LevelController.Instance.CurrentLevel;
        GameObject backgroundObj = GameObject.Instantiate(SingleObject.Get<Backgrounds>().backgroundPrefabs[currentLevel]);
        backgroundObj.transform.SetParent(backgroundHolder.transform, false);
    }

    private void ProcessInput()
    {
        byte moveInput = 0;
        if (null != _moveInputControl)
        {
            MoveInputItem item = _moveInputControl.getMaxActiveOrderItem();
            if (_moveInputControl.CheckItemInterval(ref item))
            {
                // A tap right of the screen middle gives 2 (attack right); the middle or left half
                // gives 1. An item counts only when CheckItemInterval returns true.
                moveInput = (byte)(item.Position.x > Screen.width / 2 ? 2 : 1);
                ParticleHelper.instance.Show(ParticleHelper.instance.effectClick,
                    Camera.main.ScreenToWorldPoint(item.Position), 1);
            }            
        }
        // Right is tested first, so a right arrow press wins over a left tap in the same frame.
        if (Input.GetKeyDown(KeyCode.RightArrow) || moveInput == 2)
        {
            player.Attack(Vector2.right);
        }
        else if (Input.GetKeyDown(KeyCode.LeftArrow) || moveInput == 1)
        {
            player.Attack(Vector2.left);
        }
    }
    private void Update()
    {
        // The game buttons are shown only in the Running state; this check runs every frame before
        // the early return.
        if (gameButtons.activeSelf && _state != GameState.Running)
        {
            gameButtons.SetActive(false);
        }
        else if (!gameButtons.activeSelf && _state == GameState.Running)
        {
            gameButtons.SetActive(true);
        }

        if (_state != GameState.Running)
        {
            return;
        }

        ProcessInput();      
 

        // Removals are collected first because the dictionary cannot be modified while enumerated.
        // Summon progress is the highest Attack.Progress among mobs not being removed, or 0 when
        // there are none.
        ArrayList removeList = new ArrayList();
        float summonPercentage = 0.0f;
        foreach (var item in _mobs)
        {
            Creature creature = item.Value.GetComponent<Creature>();
            if (creature.Removing)
            {
                removeList.Add(item.Value);
                continue;
            }
            Attack attack = creature.GetComponent<Attack>();
            if (attack != null)
            {
                summonPercentage = Mathf.Max(attack.Progress, summonPercentage);
            }
        }
        for (int i = 0; i < removeList.Count; i++)
        {
            GameObject mobObj = (GameObject)removeList[i];
            Creature creature = mobObj.GetComponent<Creature>();
            _mobs.Remove(creature.BattleID);
            MobWaveGenerator.Instance.ReturnCreatureToPool(creature);
        }
        finalBoss.UpdateSummonProgress(summonPercentage);
        // Tower death is checked before the empty-wave check, and the loss path ends this frame,
        // so a wave cleared in the same frame neither wins nor starts the next stage.
        if (!tower.GetComponent<HP>().alive)
        {
            FailToFinishLevel();
            return;
        }
        // Reached only with a live tower. Outside the tutorial an empty field advances the wave;
        // inside it, the tutorial decides when the stage starts.
        if (_mobs.Count == 0)
        {
            if (!BattleTutor.Instance.IsInTutor)
            {
                UpdateWave();
            }
            else
            {
                if (BattleTutor.Instance.OnMobsCleared() == BattleTutorState.Finished)
                {
                    UpdateStage();
                    BattleTutor.Instance.Reset();
                }
            }
        }
    }

    // For now  ressurection including
    //          - remove stone if exists
    //          - reset hero and tower
    //          - push away mobs that near the tower
    //          - update next generation
    public void DoResurrect()
    {
        GameObject stoneObj = GameObject.FindGameObjectWithTag("ResurrectionStone");
        if (stoneObj != null)
        {
            stoneObj.GetComponent<ReStoneInBattle>().RemoveSelf();
        }
        tower.GetComponent<HP>().Reset();
        player.Reset(false);
        PushAwayMobsWithinTower(20.0f);
        ResurrectionManager.Instance.UpdateGenerateTurn();
    }

    public void PushAwayMobsWithinTower(float bounceSpeed)
    {
        // The search is centred on this controller's x with radius 2, but the push direction uses
        // the sign of the mob's world x, so a mob at x = 0 goes left. The impulse is direction *
        // speed * mass, so the velocity change is bounceSpeed per axis; 20 gives (±20, 20). Any
        // running Attack action is also removed.
        float resurrectionRange = 2.0f;
        ArrayList mobsInRange = instance.GetMobsInRadius(transform.position.x, resurrectionRange);
        for (int i = 0; i < mobsInRange.Count; i++)
        {
            GameObject mobObj   = (GameObject)mobsInRange[i];
            float mobPosX       = mobObj.transform.position.x;
            Rigidbody2D mobRB   = mobObj.GetComponent<Rigidbody2D>();
            Vector2 bounceDir   = new Vector2(mobPosX > 0 ? 1 : -1, 1);
            Vector2 bounceForce = bounceDir * bounceSpeed * mobRB.mass;
            mobRB.AddForce(bounceForce, ForceMode2D.Impulse);

            Creature creature = mobObj.GetComponent<Creature>();
            if (creature != null && creature.CurrentActions.ContainsKey(MobActionType.Attack))
            {
                creature.RemoveMobAction(MobActionType.Attack);
            }
        }
    }

    public void ShowPause()
    {
        pauseBox.Show(true);
        PauseGame();
    }

    public void PauseGame()
    {
        // Time scale 0 freezes physics and scaled timers, and the state change makes Update skip
        // input and all battle checks.
        Time.timeScale = 0;
        _state = GameState.Pause;
    }

    public void ResumeGame()
    {
        Time.timeScale = 1;
        _state = GameState.Running;        
    }

	public void ExitFromPause()
	{
		ExitGame(1, true);
	}

    public void ExitGame(
        int exitInfo,
        bool showLevelUp = true
        )
    {
        player.TempClear();

        User.Instance.Dirty = true;

        // Tracking runs before UnloadMobs, so it still reads the current wave.
        SendTrack(exitInfo);   

        MobWaveGenerator.Instance.UnloadMobs();
        // The item pool reset and the level-up screen happen only with showLevelUp; mobs are
        // unloaded either way.
        if (showLevelUp)
        {
            BattleItemGenerator.Instance.gameObject.GetComponent<ObjectPool>().Reset();
            GameController.Instance.ShowLevelup();
        }
    }

    private void SendTrack(int exitInfo)
    {
        _trackInfo.challengeResult = exitInfo;
        _trackInfo.wave = MobWaveGenerator.Instance.CurrentWave;
        _trackInfo.stats = _stats;
        Tracker.Instance.TrackLevelExit(Win, _trackInfo);
        // Each goods call reports the amount collected in this battle together with the user's
        // current total.
        Tracker.Instance.TrackGotGoods(SystemItemType.Coin, _stats.coinCollect, User.Instance.Coin, GotGoodsSourceVia.Battle);
        Tracker.Instance.TrackGotGoods(SystemItemType.Diamond, (UInt64)_stats.diamondCollect, (UInt64)User.Instance.Diamond, GotGoodsSourceVia.Battle);
        Tracker.Instance.TrackGotGoods(SystemItemType.WeaponPiece, _stats.weaponPieceCollect, User.Instance.WeaponPieces, GotGoodsSourceVia.Battle);
    }
    public ArrayList GetCanAsTargetMobs()
    {
        // Unlike the range queries below, this skips mobs marked Removing.
        ArrayList list = new ArrayList();
        foreach (var item in _mobs)
        {
            GameObject mobObject = item.Value;
            Creature creature = mobObject.GetComponent<Creature>();
            if (creature.Removing)
            {
                continue;
            }
            list.Add(mobObject);
        }
        return list;
    }
    public ArrayList GetMobsInRange(float min, float max)
    {
        // A mob matches when its AnimBounds overlap [min, max] on x and its bottom is not above
        // the top of the hero collider. Mobs marked Removing are not filtered out here.
        Bounds heroBounds       = player.GetComponent<Collider2D>().bounds;
        ArrayList mobInRanges   = new ArrayList();
        foreach (var item in _mobs)
        {
            Creature creature = item.Value.GetComponent<Creature>();
            Bounds bounds = creature.AnimBounds;
            if (bounds.max.x < min)
            {
                continue;
            }
            if (bounds.min.x > max)
            {
                continue;
            }
            if (bounds.min.y > heroBounds.max.y)
            {
                continue;
            }

            mobInRanges.Add(creature.gameObject);
        }
        return mobInRanges;
    }
    public ArrayList GetMobsInRadius(float x, float radius)
    {
        float min = x - radius;
        float max = x + radius;

        return GetMobsInRange(min, max);
    }
    public ArrayList GetMobsAlongDirection(float x, Vector2 direction, float range)
    {
        // Only direction.x counts. For example, x = 1, direction left and range 3 give [-2, 1]; a
        // zero x component gives the single point x.
        float min = Mathf.Min(x, x + range * direction.x);
        float max = Mathf.Max(x, x + range * direction.x);
    
        return GetMobsInRange(min, max);
    }

    public Hero GetHeroInRange(float minX, float maxX)
    {
        float heroX = player.transform.position.x;
        // Both ends are inclusive; returns null when the hero is outside the range.
        if (heroX >= minX && heroX <= maxX)
        {
            return player;
        }
        return null;
    }

    public Hero GetHeroInRadius(float x, float radius)
    {
        return GetHeroInRange(x - radius, x + radius);
    }

    public Hero GetHeroAlongDirection(float x, Vector2 direction, float range)
    {
        float min = Mathf.Min(x, x + range * direction.x);
        float max = Mathf.Max(x, x + range * direction.x);

        return GetHeroInRange(min, max);
    }

    public void PopCombatText(Vector3 gamePos, string text, Color color, float scale)
    {
        // Taken from the ObjectPool on this object and handed that pool in Init. Parenting keeps
        // the world position, and then the scale is applied.
        GameObject go = _combatTextPool.GetObjectForType("CombatText", false);

        go.GetComponent<CombatText>().Init(gamePos, text, color, _combatTextPool);

        go.transform.SetParent(canvas.transform, true);

        go.transform.localScale = Vector3.one * scale;
    }

    GameObject getMob(int id)
    {
        GameObject result = null;
        // Returns null for an unknown id.
        _mobs.TryGetValue(id, out result);

        return result;
    }

    public void PrepareRunGame()
    {
        // The state stays Prepare until StartRunGame runs 0.3 seconds later, so Update ignores
        // input and battle checks in between.
        _state = GameState.Prepare;
        if (_firstTimeIn)
        {
            EnterGame();
        }
        ResetGame();
        MobWaveGenerator.Instance.PreloadMobs();
        // The flag is read by ResetGame and level-start tracking before it is cleared.
        Tracker.Instance.TrackLevelStart(_firstTimeIn);
        _firstTimeIn = false;
        Invoke("StartRunGame", 0.3f);
    }

	public void StartRunGame()
    {
		_state = GameState.Running;
        BattleItemGenerator.Instance.Enable();
		playerFairy.Enable();
        tower.Enable();
        // OnLevelStart returning true means the tutorial handles the start; otherwise the normal
        // stage begins.
        if (!BattleTutor.Instance.OnLevelStart(LevelController.Instance.CurrentLevel))
        {
            UpdateStage();
        }
    }

    private void EnterGame()
    {
        _statsTurn.Reset();
        ResurrectionManager.Instance.UpdateChallengeTurn();
        User.Instance.CostHeart(1);
    }

    public void SucceedToFinishLevel()
    {
        SoundManager.Instance.PlaySound(SoundManager.Instance.win);
        End(true);
    }

    public void FailToFinishLevel()
    {        
        if (_statsTurn.resurrectTimes > 0)
        {           
            // If a collected stone has not arrived yet, it is auto-collected and the method
            // returns without pausing or spending a turn. The state stays Running, so Update calls
            // this again each frame while the tower is dead.
            bool reStoneCollected = _statsTurn.reStoneCollect;
            if (reStoneCollected)
            {
                GameObject stoneObj = GameObject.FindGameObjectWithTag("ResurrectionStone");
                if (stoneObj != null)
                {
                    ReStoneInBattle stone = stoneObj.GetComponent<ReStoneInBattle>();
                    if (!stone.Arrived)
                    {
                        stone.AutoCollect();
                        return;
                    }
                }
                else
                {
                    Debug.LogWarning("Null stone happened!");
                }
            }
            PauseGame();
            // The box opens with the game paused. The stone flag and one resurrect turn are
            // consumed as soon as it opens, whatever the player then chooses.
            UIBox.Get<UIResurrectBox>().Show(reStoneCollected);
            if (reStoneCollected)
            {
                _trackInfo.useStone = 1;
            }
            _statsTurn.reStoneCollect = false;
            _statsTurn.resurrectTimes--;
        }
        else
        {
            SoundManager.Instance.PlaySound(SoundManager.Instance.lose);
            End(false);
        }
    }

	private void End(bool win)
	{
        Win             = win;
        User.Instance.Dirty = true;
		// Finished makes Update skip battle checks. A loss also plays the tower death and shows
		// the final boss; a win records the level pass.
		_state          = GameState.Finished;
		BattleItemGenerator.Instance.Disable();
        BattleItemGenerator.Instance.OnEnd();
        playerFairy.Disable();
		tower.Disable();
		StopAllMobs();
		battleUI.Close();
        endUI.Show();

        if (!win)
        {
            tower.Die();
            finalBoss.ShowBoss();
        }
        else
        {
            User.Instance.IncLevelPassRecord(LevelController.Instance.CurrentLevel);
        }
	}
	private void StopAllMobs()
	{
		foreach (var item in _mobs)
		{
			Creature creature = item.Value.GetComponent<Creature>();
			creature.StopAllMobActions();
		}
	}
    private void UpdateStage()
    {
        MobWaveGenerator.Instance.Reset();
        battleUI.ShowStageInfo();
    }
	private void UpdateWave()
	{       
		// Fallbacks in order: another wave in this stage, else the next stage, else the level is
		// won.
		if (MobWaveGenerator.Instance.GenerateNextWaveMobs())
		{
            battleUI.ShowWaveInfo();
		}
		else if(LevelController.Instance.GoToNextStage())
		{
            UpdateStage();
        }
        else
        {
            SucceedToFinishLevel();
        }
    }

    public void RegisterMob(int id, GameObject mob)
    {
        // Dictionary.Add throws on a duplicate id, so each mob needs a unique battle id.
        _mobs.Add(id, mob);
        mob.transform.SetParent(mobHolder.transform);
    }
    public void RegisterSkill(HeroSkillType type)
    {
        skillManager.ReceiveSkill(type);
    }
}
