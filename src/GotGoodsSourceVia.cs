/// <summary>
/// Where goods came from; tracked by value.
/// </summary>
public enum GotGoodsSourceVia {
	Battle,
	Shop,
	Ads,
	TreaureChest,
	DailyAward,
	Regen,
	Alchemy,
	Cheat
}
