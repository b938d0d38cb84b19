/*
 * Opens the shop at the coin, diamond or material tab. The diamond button gives UITop as the pay
 * source, and the other two give UITab.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITop : MonoBehaviour {
    public void OnCoin() {
        GameController.ShowShopBox(PaySourceVia.UITab, ShopTabSelector.TAB_COIN);
    }

    public void OnDiamond() {
        GameController.ShowShopBox(PaySourceVia.UITop, ShopTabSelector.TAB_DIAMOND);
    }

    public void OnHeart() {
        GameController.ShowShopBox(PaySourceVia.UITab, ShopTabSelector.TAB_MATERIAL);
    }
}
