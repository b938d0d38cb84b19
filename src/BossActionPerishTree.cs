/*
 * Perish tree attack: one second into the cast, it spawns a perish field at each x in positions,
 * at the boss's height. Each field lasts fieldDuration.
 */
using UnityEngine;

public class BossActionPerishTree : BossAction
{
    const float SPELL_ANIM_TIME = 1.0f;
    
    public GameObject perishFieldPrefab;
    public float fieldDuration;
    public float[] positions;

    void Start()
    {
        base.Start();
    }

    public override void CastSpell()
    {
        Invoke("GenPerishFields", SPELL_ANIM_TIME);
    }

    void GenPerishFields()
    {
        float y = gameObject.transform.position.y;

        // An empty positions array spawns nothing, but the cast still finishes.
        for (int i = 0; i < positions.Length; ++i)
        {
            float x = positions[i];

            GameObject perishField = Instantiate(perishFieldPrefab, new Vector3(x, y), Quaternion.identity);
            var spell = perishField.GetComponent<SpellPerishField>();
            spell.duration = fieldDuration;
        }
        OnCastDone();
    }

    public override void Exit()
    {
        // Cancels pending field spawning if the action ends early.
        CancelInvoke();
        base.Exit();
    }
}
