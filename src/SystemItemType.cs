/*
 * Lists the kinds of reward and purchasable items, and SystemItem pairs one kind with an amount.
 * SystemItem also builds display text (the formatted amount plus a localized name) and compact
 * tracking strings, joining either kind over a list.
 */
using System;
using System.Collections.Generic;

public enum SystemItemType {
	/// <summary>
	/// Undefined is -1, so Coin is 0 and the later entries count up from there; these numbers are
	/// what the sheets store.
	/// </summary>
	Undefined = -1,
	Coin,
	Life,
	Diamond,

	LevelUpFairy,
	LevelUpTower,
	LevelUpWeaponBladeOfWar,
	LevelUpWeaponRagingPhoenix,
	LevelUpWeaponFrozenHeart,
	LevelUpWeaponLightofJustice,
	LevelUpWeaponSoulEater,
	LevelUpWeaponOops,
	LevelUpHero,

	LevelUpHeroSkillEnrage,
	LevelUpHeroSkillExplosion,
	LevelUpHeroSkillFreeze,
	LevelUpHeroSkillHolyShield,
	LevelUpHeroSkillBlackHole,

	WeaponPiece,
	Pack,
	OpenBoxDiamond,
	Resurrect,
	/// <summary>
	/// Heart is an alias that shares Life's value of 1.
	/// </summary>
	Heart = Life
}

[Serializable]
public class SystemItem {
	public SystemItemType type = SystemItemType.Undefined;
	public ulong value;

	public SystemItem() {
		type = SystemItemType.Undefined;
		value = 0;
	}

	public SystemItem(SystemItemType type_, ulong value_) {
		type = type_;
		value = value_;
	}

	public static string GetSystemItemsDes (List<SystemItem> awards) {
		string ret = string.Empty;
		foreach (var award in awards) {
			if (ret.Length > 0) {
				// Display entries are separated by CRLF line breaks.
				ret += "\r\n" + GetSystemItemDes(award);
			} else {
				ret = GetSystemItemDes(award);
			}
		}
		return ret;
	}

	public static string GetSystemItemDes (SystemItem item) {
		var lang = Config.Get<LangConfig>();
		int index = (int)item.type;
		// The first four values (Coin, Life, Diamond, LevelUpFairy) map to text indices 0, 2, 1,
		// 3, e.g. Life (1) uses shop.tab.text.2; every other value uses its own enum number.
		if (index >= 0 && index < 4) {
			int[] indices = new int[] {0, 2, 1, 3};
			index = indices[index];
		}
		return Helper.formatLargeNumber(item.value) + " " + lang.Get("shop.tab.text." + index);
	}
	
	public static string GetSystemItemsTrackDes (List<SystemItem> awards) {
		string ret = string.Empty;
		foreach (var award in awards) {
			if (ret.Length > 0) {
				ret += ",";
				ret += GetSystemItemTrackDes(award);
			} else {
				ret = GetSystemItemTrackDes(award);
			}
		}
		return ret;
	}
	
	public static string GetSystemItemTrackDes (SystemItem item) {
		// Example: Coin with value 50 gives "Coin.50", because concatenating an enum uses its
		// name.
		return string.Empty + item.type + "." + item.value;
	}
}
