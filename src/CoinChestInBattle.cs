/*
 * Coin chest dropped by mobs. After landing, it opens when the hero reaches it and bursts into
 * coins that share its CoinValue. At game end, it credits the value directly instead. Child 0 is
 * shown when the chest is open and child 1 when it is closed.
 */
using System;
using UnityEngine;

public class CoinChestInBattle : BaseBattleItem
{
    private bool collectable = false;
    public int CoinValue { get; set; }

    private bool caseOpened = false;
    private GameObject heroObj = null;

    /// <summary>
    /// Pooled chests are reused, so the state, the closed look and full alpha are restored on every
    /// enable.
    /// </summary>
    protected override void OnEnable() {
        base.OnEnable();
        collectable = false;
        OpenCase(false);

        //set to opaque
        SpriteRenderer[] renders = gameObject.GetComponentsInChildren<SpriteRenderer>();
        for (int i = 0; i < renders.Length; ++i) {
            renders[i].color = new Color(renders[i].color.r, renders[i].color.g, renders[i].color.b, 1f);
        }

        if (heroObj == null) {
            heroObj = GameObject.FindGameObjectWithTag("Hero");
        }
        // Hero collisions are ignored; pickup is detected by distance in Update instead.
        Physics2D.IgnoreCollision(GetComponent<Collider2D>(), heroObj.GetComponent<Collider2D>(), true);
    }

    void OnDisable() {
        collectable = false;
    }

    protected override void Update() {
        base.Update();
        if (!collectable) return;
        if (Vector2.Distance(heroObj.transform.position, transform.position) < 0.5f) {
            OnGetCollected();
        }
    }

    void OpenCase(bool open) {
        caseOpened = open;
        transform.GetChild(0).gameObject.SetActive(open);
        transform.GetChild(1).gameObject.SetActive(!open);
    }

    protected override void OnGetCollected() {
        collectable = false;
        OpenCase(true);
        // Example: CoinValue 50 with 8 coins gives 50 / 8 = 6 per coin by integer division, 48 in
        // all. CoinValue 3 shrinks the count to 3 coins worth 1.
        int coinsToGenerate = UnityEngine.Random.Range(6, 12);
        if (CoinValue < coinsToGenerate && CoinValue > 0)
            coinsToGenerate = CoinValue;
        float costForEachCoinItem = CoinValue / coinsToGenerate;
        Vector2 genePosition = new Vector2(transform.position.x, transform.position.y + 0.2f);
        BattleItemGenerator.Instance.GenerateCoinAsFountain(genePosition, BattleItemType.Coin, costForEachCoinItem, coinsToGenerate);

        RemoveSelf(1f);
    }

    protected override void OnCollisionEnter2D(Collision2D col) {
        // Becomes collectable only on touching ground tagged FricGround, and never again once
        // opened.
        if (!collectable && !caseOpened && col.gameObject.tag == "FricGround") {
            collectable = true;
        }
    }

    public override void AutoCollect() {
        if (caseOpened) return;
        // Credits the full value up front; the coins spawned below cost 0 and only show the burst.
        // caseOpened stops a second credit when AutoCollect is called again.
        User.Instance.AddGoodsSimply(SystemItemType.Coin, (ulong)CoinValue);
        BattleController.instance.BattleStats.coinCollect += (ulong)CoinValue;

        collectable = false;
        OpenCase(true);
        
        int coinsToGenerate = UnityEngine.Random.Range(6, 12);
        Vector2 genePosition = new Vector2(transform.position.x, transform.position.y + 0.2f);
        BattleItemGenerator.Instance.GenerateCoinAsFountain(genePosition, BattleItemType.Coin, 0f, coinsToGenerate);

        RemoveSelf(1f);
    }
}
