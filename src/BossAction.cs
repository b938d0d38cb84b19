/// <summary>
/// Timing base for a boss special attack. CheckEnter asks the creature to run the action once the
/// random spellInterval delay has passed, and picks the next time right away; a max of 0 or less
/// disables it. Enter plays the attack animation and calls CastSpell. The action exits only after
/// OnCastDone clears _casting, so every CastSpell must reach it, directly or through Invoke.
/// </summary>
[UnityEngine.RequireComponent(typeof(Creature))]
public class BossAction : MobAction
{
    public Section spellInterval;

    float _nextSpellTime;
    bool _casting;

    protected override void Awake()
    {
        _type = MobActionType.BossSpellGeneral;
    }

    protected override void Start()
    {
        base.Start();
        _casting = false;
        DetermineNextSpell();
    }

    protected override void CheckEnter()
    {
        if (spellInterval.max <= 0)
        {
            Disable();
            return;
        }

        if (UnityEngine.Time.time >= _nextSpellTime)
        {
            _creature.ApplyForExecutingMobAction(this, false);
            DetermineNextSpell();
        }
    }

    protected override void CheckExit()
    {
        if (!_casting)
        {
            StopAndClear();
        }
    }

    public override void Enter()
    {
        _casting = true;
        _creature.AnimAttack();
        CastSpell();
    }

    public override void Exit()
    {
        _creature.AnimStopAttack();
    }

    protected void OnCastDone()
    {
        _casting = false;
    }

    protected void ScheduleCastDone(float time)
    {
        // Invoked by method name, so renaming OnCastDone breaks this without a compile error.
        Invoke("OnCastDone", time);
    }

    protected void DetermineNextSpell()
    {
        _nextSpellTime = UnityEngine.Time.time + spellInterval.randomValue;
    }

    public virtual void CastSpell()
    {
        Invoke("OnCastDone", 0.1f);
    }
}
