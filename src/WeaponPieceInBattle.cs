/*
 * Weapon piece pickup worth Num: it flies to its UI destination when collected, and UpdateData
 * adds Num to the user's pieces and the battle stats.
 */
using UnityEngine;

public class WeaponPieceInBattle : BaseBattleItem
{
    public ulong Num { get; set; }

    protected override void OnGetCollected() {
        CommonFly(FlyDestination, 40f, true);
    }

    protected override void UpdateData() {
        User.Instance.AddGoodsSimply(SystemItemType.WeaponPiece, Num);
        BattleController.instance.BattleStats.weaponPieceCollect += Num;
    }

    public override void AutoCollect() {
        CommonFly(commonExitPoint, 40f, false);
    }
}
