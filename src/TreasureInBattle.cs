/*
 * Treasure chest pickup: collecting it adds a new chest to the treasure manager, marks chest
 * collection in the turn stats and removes itself. At game end, it flies to the exit point.
 */
using UnityEngine;

public class TreasureInBattle : BaseBattleItem {
    protected override void OnGetCollected() {
        UpdateData();
        RemoveSelf();
    }

    protected override void UpdateData() {
        TreasureManager.Instance.AddTreasure(new TreasureChest());
        BattleController.instance.BattleStatsOnTurn.chestCollect = true;
    }

    public override void AutoCollect() {
        CommonFly(commonExitPoint, 40f, false);
    }
}
