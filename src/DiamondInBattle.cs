/*
 * Diamond pickup: when collected, it flies to its UI destination, and UpdateData adds DiamondNum
 * to the user and the battle stats.
 */
using UnityEngine;

public class DiamondInBattle : BaseBattleItem
{
    public int DiamondNum { get; set; }

    protected override void OnEnable() {
        base.OnEnable();
        // Set after base.OnEnable, so this shorter 0.5 replaces the value the base sets.
        preCollectableTime = 0.5f;//quicker
    }

    protected override void OnGetCollected() {
        CommonFly(FlyDestination, 40f, true);
    }

    protected override void UpdateData() {
        User.Instance.AddGoodsSimply(SystemItemType.Diamond, (ulong)DiamondNum);
        BattleController.instance.BattleStats.diamondCollect += DiamondNum;
    }

    public override void AutoCollect() {
        CommonFly(commonExitPoint, 40f, false);
    }
}
