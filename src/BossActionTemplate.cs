/*
 * Minimal boss action: CastSpell waits SPELL_ANIM_TIME, then DoXX ends the cast, and Exit cancels
 * the pending call if the action is left first.
 */
using UnityEngine;

public class BossActionTemplate : BossAction {

    #region fields

    const float SPELL_ANIM_TIME	= 1.5f;

	#endregion

	void Start () {
        base.Start();
    }

    #region public

    public override void CastSpell() {
        Invoke("DoXX", SPELL_ANIM_TIME);
    }

    #endregion

    void DoXX()
    {
        OnCastDone();
    }

    #region overrides

    public override void Exit() {
        CancelInvoke();
        base.Exit();
    }

	#endregion
}
