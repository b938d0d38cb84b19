/*
 * Resurrection stone. On collection or auto-collection, it leaves physics, moves under the UI
 * parent and eases toward FlyDestination in local space, setting Arrived on landing. QuickSetPos
 * snaps it straight there.
 */
using UnityEngine;
using System.Collections;

public class ReStoneInBattle : BaseBattleItem {
    public bool Arrived { get; set; }
    public bool Collected { get; set; }

    protected override void OnEnable() {
        base.OnEnable();
        // Cleared on every enable because pooled stones are reused.
        Arrived = false; Collected = false;
    }

    protected override void OnGetCollected() {
        DoFly(); 
    }

    void DoFly() {
        Collected = true;
        stopCheckSuicide = true;
        DisablePhysics();

        transform.SetParent(BaseBattleItem._uiParent.transform);
        // start fly progress, Arrived is set once it reaches the destination
        StartCoroutine(DoStoneFlyEffect(FlyDestination));
    }

    public override void AutoCollect() {
        if (Collected) return;//already collected
        DoFly();
    }

    IEnumerator DoStoneFlyEffect(Vector2 dest) {
        float speedIndex = 6f;
        // Each frame moves max(1, distance × 6 × deltaTime): 300 units away at deltaTime 0.016, it
        // moves 28.8, slowing as it nears but never below 1 unit. Within 1 unit, it snaps to dest.
        while (Vector2.Distance(transform.localPosition, dest) > 1f) {
            // decreasing speed
            Vector2 direction = dest - (Vector2)transform.localPosition;
            float speed = Mathf.Max(1f, direction.magnitude * speedIndex * Time.deltaTime);
            Vector2 distMoved = direction.normalized * speed;
            transform.localPosition += new Vector3(distMoved.x, distMoved.y, 0);
            yield return null;
        }
        Arrived = true;
        transform.localPosition = dest;
    }

    public void QuickSetPos() {
        transform.localPosition = FlyDestination;
    }
}
