/// <summary>
/// Hero skills. Enrage to BlackHole are 0 to 4: skill prefabs, drop weights and tracking index by
/// the value. Undefined marks an empty slot; Count ends loops over the skills.
/// </summary>
public enum HeroSkillType {
	Undefined = -1,
	Enrage,
	Explosion,
	Freeze,
	HolyShield,
	BlackHole,
	Count
}
