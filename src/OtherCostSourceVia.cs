/// <summary>
/// What coins or weapon pieces were spent on; tracked by name.
/// </summary>
public enum OtherCostSourceVia {
	TeamLevelUP,
	SkillLevelUP,
	WeaponLevelUP
}
