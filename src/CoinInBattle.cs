/*
 * Loose coin worth Cost. It becomes collectable after touching FricGround, is picked up when the
 * hero comes within 0.9 units and flies to its UI destination. UpdateData adds Cost to the user's
 * coins and the battle stats.
 */
using UnityEngine;

public class CoinInBattle : BaseBattleItem
{
    public float Cost { get; set; }

    private GameObject heroObj = null;
    private bool collectable = false;

    protected override void OnEnable() {
        base.OnEnable();
        collectable = false;

        if (heroObj == null) {
            heroObj = GameObject.FindGameObjectWithTag("Hero");
        }
        // Hero collisions are ignored; pickup is detected by distance in Update.
        Physics2D.IgnoreCollision(GetComponent<Collider2D>(), heroObj.GetComponent<Collider2D>(), true);
    }

    void OnDisable() {
        collectable = false;
    }

    protected override void Update() {
        base.Update();
        if(collectable && Vector2.Distance(heroObj.transform.position, transform.position) < 0.9f) {
            OnGetCollected();
        }
    }

    protected override void OnGetCollected() {
        collectable = false;
        CommonFly(FlyDestination,40f, true);

        SoundManager.Instance.PlaySound(SoundManager.Instance.collectCoin);
    }

    protected override void UpdateData() {
        // The ulong cast drops any fraction of Cost.
        User.Instance.AddGoodsSimply(SystemItemType.Coin, (ulong)Cost);
        BattleController.instance.BattleStats.coinCollect += (ulong)Cost;
    }

    protected override void OnCollisionEnter2D(Collision2D col) {
        if (!collectable && col.gameObject.tag == "FricGround") {
            collectable = true;
        }
    }

    public override void AutoCollect() {
        // Clearing collectable keeps the hero's proximity from also triggering OnGetCollected
        // while the coin flies to the exit point.
        collectable = false;
        CommonFly(commonExitPoint, 40f, false);
    }
}
