/// <summary>
/// What a shop tab sells; the value is that tab's index.
/// </summary>
public enum ShopItemType {
	Coin,
	Diamond
}
