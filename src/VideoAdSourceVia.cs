/// <summary>
/// Which button asked for a rewarded video; tracked by name.
/// </summary>
public enum VideoAdSourceVia {
	ShopCoin,
	ShopHeart,
	ShopPiece,
	MultiFuncCoin,
	OpenBox,
	Resurrect
}
