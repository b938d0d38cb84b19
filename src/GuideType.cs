/// <summary>
/// Tutorials: the battle's operation guide and the weapon guide.
/// </summary>
public enum GuideType {
	Operation,
	WeaponLevelUp
}
