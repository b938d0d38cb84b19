/// <summary>
/// Items that appear in a battle. The pooled ones come first, in the order of the item pool's
/// entries; Skill is instantiated from its own prefabs, not pooled.
/// </summary>
public enum BattleItemType {
	Coin,
	Diamond,
	WeaponPiece,
	ResurrectionStone,
	CoinChest,
	TreasureChest,
	Skill
}
