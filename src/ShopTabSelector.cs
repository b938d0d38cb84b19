/// <summary>
/// Shop tab indexes: coins, diamonds, and hearts with weapon pieces.
/// </summary>
public static class ShopTabSelector {
	public const int TAB_COIN = 0;
	public const int TAB_DIAMOND = 1;
	public const int TAB_MATERIAL = 2;
}
