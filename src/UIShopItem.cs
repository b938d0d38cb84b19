/// <summary>
/// Holds the row index and shop entry that UIShopTab assigns to each spawned item; the item scripts
/// read them.
/// </summary>
public class UIShopItem : UnityEngine.MonoBehaviour
{
    public int index = 0;
    public ShopItem itemInfo;
    
}
