/*
 * Boss spell that drops ballAmount freezing balls after a 1.5 second cast, each from just above
 * the top of the screen at a random stage x position. Each ball gets its lifetime and freeze time
 * before it is placed. The cast is reported done right after spawning, and Exit cancels a cast
 * that is still waiting.
 */
using UnityEngine;

public class BossActionWretchedMage : BossAction {

    #region fields

    const float CAST_TIME = 1.5f;

    public GameObject	ballPrefab					= null;
    public int			ballAmount					= 0;
    public float		ballLifeTime				= 0;
    public float		ballFreezeTime				= 0;

    #endregion

	void Start () {
        base.Start();
    }

    #region public

    public override void CastSpell() {
        Invoke("CreateBall", CAST_TIME);
    }

    #endregion

    #region overrides

    public override void Exit() {
        CancelInvoke();
        base.Exit();
    }

	#endregion

    void CreateBall()
    {
        for (int i = 0; i < ballAmount; i++)
        {
            GameObject ball = Instantiate(ballPrefab);
            SpellWretchedMageBall spellBall = ball.GetComponent<SpellWretchedMageBall>();
            spellBall.lifetime = ballLifeTime;
            spellBall.freezeTime = ballFreezeTime;

            // World point of the screen's top-left corner. Only its y is kept, since x and z are
            // replaced below. The y is raised by the ball's collider height so the ball starts
            // above the top edge.
            Vector3 pos = Camera.main.ScreenToWorldPoint(new Vector3(0, Screen.height));
            pos.y += ball.GetComponent<Collider2D>().bounds.size.y;
            pos.x = Helper.RandomPositionXOnStage();
            pos.z = Z.Effect;
            ball.transform.position = pos;
        }

        OnCastDone();
    }

}
