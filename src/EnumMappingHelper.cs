/// <summary>
/// Maps an ally type, a hero skill type or a weapon index to the SystemItemType that stands for
/// levelling it up, and returns Undefined for anything unmapped.
/// </summary>
public class EnumMappingHelper {

	/// <summary>
	/// Only Fairy, Tower and Hero have level-up items.
	/// </summary>
	public static SystemItemType AllyTypeLevelUpToSystemItemType(AllyType allyType) {
		switch (allyType) {
		case AllyType.Fairy:
			return SystemItemType.LevelUpFairy;
		case AllyType.Tower:
			return SystemItemType.LevelUpTower;
		case AllyType.Hero:
			return SystemItemType.LevelUpHero;
		default:
			return SystemItemType.Undefined;
		}
	}

	/// <summary>
	/// Five skills are mapped; any other skill value gives Undefined.
	/// </summary>
	public static SystemItemType SkillTypeLevelUpToSystemItemType(HeroSkillType type) {
		switch (type) {
		case HeroSkillType.Enrage:
			return SystemItemType.LevelUpHeroSkillEnrage;
		case HeroSkillType.Explosion:
			return SystemItemType.LevelUpHeroSkillExplosion;
		case HeroSkillType.Freeze:
			return SystemItemType.LevelUpHeroSkillFreeze;
		case HeroSkillType.HolyShield:
			return SystemItemType.LevelUpHeroSkillHolyShield;
		case HeroSkillType.BlackHole:
			return SystemItemType.LevelUpHeroSkillBlackHole;
		default:
			return SystemItemType.Undefined;
		}
	}

	/// <summary>
	/// Weapons are numbered 0 to 5, in the same order as the weapon entries of SystemItemType; e.g.
	/// 2 gives LevelUpWeaponFrozenHeart.
	/// </summary>
	public static SystemItemType WeaponTypeLevelUpToSystemItemType(int type) {
		switch (type) {
		case 0:
			return SystemItemType.LevelUpWeaponBladeOfWar;
		case 1:
			return SystemItemType.LevelUpWeaponRagingPhoenix;
		case 2:
			return SystemItemType.LevelUpWeaponFrozenHeart;
		case 3:
			return SystemItemType.LevelUpWeaponLightofJustice;
		case 4:
			return SystemItemType.LevelUpWeaponSoulEater;
		case 5:
			return SystemItemType.LevelUpWeaponOops;
		default:
			return SystemItemType.Undefined;
		}
	}
}
