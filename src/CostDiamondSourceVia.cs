/// <summary>
/// What diamonds were spent on; tracked by name.
/// </summary>
public enum CostDiamondSourceVia {
	BuyCoin,
	BuyHeart,
	BuyPiece,
	OpenBox,
	Resurrect
}
