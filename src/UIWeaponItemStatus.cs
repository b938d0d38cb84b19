/// <summary>
/// State of a weapon row: not owned, held back by the hero level (Unlocked), owned, or equipped.
/// </summary>
public enum UIWeaponItemStatus {
	Unhaving,
	Unlocked,
	Unequipped,
	Equipped
}
