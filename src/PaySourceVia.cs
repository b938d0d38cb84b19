/// <summary>
/// What led the player to the shop or to an in-app purchase; tracked by name.
/// </summary>
public enum PaySourceVia {
	UITab,
	UITop,
	BuyCoin,
	BuyHeart,
	BuyPiece,
	OpenBox,
	Resurrect,
	DailyDiamond
}
