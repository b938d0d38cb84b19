using UnityEngine;

/// <summary>
/// The mob's hit on the tower: it starts once the tower is within attackRange and stops when the
/// mob is pushed out of range. Each cast takes castTime; a finished cast hits the tower, and the
/// next cast starts castCD after it.
/// </summary>
public class Attack : MobAction
{
    public float castTime = 1;
    public float castCD = 1;
    public float attackPower = 10;
    public float attackRange = 0.5f;

    public ProgressBar castBar;

    protected float _progress;
    protected float _startTime;
    protected float _finishTime;

    /// <summary>
    /// How far the current cast has come, from 0 to 1; 0 when the mob is not attacking.
    /// </summary>
    public float Progress
    {
        get { return _progress; }
    }

    public bool IsCasting { get; protected set; }

    protected override void Awake()
    {
        _type = MobActionType.Attack;
    }

    protected override void Start()
    {
        base.Start();
        // One cooldown in the past, so the first cast may start at once.
        _finishTime = -castCD;
        ShowBar(false);
    }

    bool IsTargetInRange
    {
        get { return _creature.target != null && _creature.targetDistance <= attackRange; }
    }

    protected override void CheckEnter()
    {
        if (IsTargetInRange)
        {
            _creature.ApplyForExecutingMobAction(this, false);
        }
    }

    protected override void CheckExit()
    {
        if (!IsTargetInRange)
        {
            StopAndClear();
        }
    }

    public override void Enter()
    {
        _creature.FaceTheTower();
        _creature.AnimAttack();
        _progress = 0;
        TryStartCast();
    }

    public override void Exit()
    {
        // An interrupted cast is lost; the next Enter starts a new one.
        IsCasting = false;
        _progress = 0;
        ShowBar(false);
        _creature.AnimStopAttack();
    }

    public override void Execute()
    {
        if (IsCasting)
        {
            var newTime = Time.time;
            _progress = UpdateProgress();
            if (_progress >= 1)
            {
                IsCasting = false;
                _finishTime = newTime;
                onCastDone();
            }
        }
        else
        {
            TryStartCast();
        }
    }

    void TryStartCast()
    {
        if (Time.time - _finishTime < castCD)
        {
            return;
        }
        _startTime = Time.time;
        IsCasting = true;
        ShowBar(true);
        _progress = UpdateProgress();
    }

    /// <summary>
    /// Progress of the running cast from its start time, shown on the cast bar.
    /// </summary>
    protected float UpdateProgress()
    {
        float progress = castTime > 0 ? Mathf.Clamp01((Time.time - _startTime) / castTime) : 1;
        if (castBar != null)
        {
            castBar.progress = progress;
        }
        return progress;
    }

    protected virtual void onCastDone()
    {
        ShowBar(false);
        Tower tower = _creature.target.GetComponent<Tower>();
        if (tower != null)
        {
            tower.TakeHit(attackPower);
        }
    }

    void ShowBar(bool show)
    {
        if (castBar != null)
        {
            castBar.gameObject.SetActive(show);
        }
    }
}
