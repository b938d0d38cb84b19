/*
 * Shows one weapon card in a weapon list and lets the player buy or equip that weapon with weapon
 * pieces. Start caches the configs and the user, draws the card once, then subscribes to changes
 * in weapon pieces, hero level and current weapon; OnDestroy removes the same three listeners.
 * Each change runs CheckStatus, which picks one of four states and calls UpdateUI only when a
 * redraw is needed. OnButtonClick acts on the cached state: it buys the weapon or equips it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIWeaponItem : MonoBehaviour {
	public int weaponType;
	public GameObject weaponIcon;
	public Text weaponName;
	public Text weaponSkill;
	public Text weaponDes;
	public Button button;

	// Unhaving, Unequipped, Unlocked
	public GameObject weaponPiecesIcon;
	public Text buttonStatus;
	public Text buttonCost;

	// Unequipped
	public Text buttonUnequipped;
	
	// Equipped
	public GameObject buttonEquipped;

	private UIWeaponItemStatus _status;
	private WeaponConfig _weaponConfig;
	private SkillConfig _skillConfig;
	private User _user;

	// Use this for initialization
	void Start () {
		_weaponConfig = Config.Get<WeaponConfig>();
		_skillConfig = Config.Get<SkillConfig>();
		_user = User.Instance;
		// Passing false forces the first draw even when the computed state matches the field's
		// default.
		CheckStatus(false);

		UIData.AddListener(UIDataProp.WeaponPieces, OnUserWeaponPieceChange);
		UIData.AddListener(UIDataProp.HeroLevel, OnUserHeroLevelChange);
		UIData.AddListener(UIDataProp.CurrentWeaponType, OnUserCurrentWeaponTypeChange);
	}

	void OnDestroy() {
		UIData.RemoveListener(UIDataProp.WeaponPieces, OnUserWeaponPieceChange);
		UIData.RemoveListener(UIDataProp.HeroLevel, OnUserHeroLevelChange);
		UIData.RemoveListener(UIDataProp.CurrentWeaponType, OnUserCurrentWeaponTypeChange);
	}

	/// <summary>
	/// The hero-level gate wins over ownership: with limitHerolevel 5 and HeroLevel 3, the state is
	/// Unlocked even when the weapon is owned. Otherwise a level above 0 gives Equipped or
	/// Unequipped, and level 0 gives Unhaving.
	/// </summary>
	void CheckStatus(bool check = true) {
		WeaponInfo weaponInfo = _weaponConfig.GetWeaponInfo(weaponType);
		int level = _user.GetWeaponLevel(weaponType);
		int limitLevel = _skillConfig.GetHeroSkillInfo(weaponInfo.skillType).limitHerolevel;
		UIWeaponItemStatus status = UIWeaponItemStatus.Unhaving;

		if (limitLevel > _user.HeroLevel) {
			status = UIWeaponItemStatus.Unlocked;
		} else if (level > 0) {
			if (_user.CurrWeaponType == weaponType) {
				status = UIWeaponItemStatus.Equipped;
			} else {
				status = UIWeaponItemStatus.Unequipped;
			}
		}

		// An unchanged state skips the redraw, except Equipped, which always redraws.
		if (check && status == _status && _status != UIWeaponItemStatus.Equipped) {
			return;
		}
		
		_status = status;
		UpdateUI();
	}

	void UpdateUI() {
		WeaponInfo info = _weaponConfig.GetWeaponInfo(weaponType);
		// The level is clamped to at least 1, so an unowned weapon shows level-1 stats and its
		// level-1 purchase cost.
		int level = Mathf.Max(_user.GetWeaponLevel(weaponType), 1);
		WeaponBaseInfo weaponBaseInfo = info.GetWeaponBaseInfo(level);

		LangConfig lang = Config.Get<LangConfig>();
		// name
		weaponName.text = lang.Get("weapon.name." + weaponType);

		// weapon
		string skillDes = lang.Get("weapon.desc." + weaponType);
		// A line break goes after the first ':'. With no ':', IndexOf gives -1, and the break
		// lands at the very start.
		weaponSkill.text = skillDes.Insert(skillDes.IndexOf(":")+1, "\n");
		string desc = weaponBaseInfo.GetAttackDes();
		weaponDes.text = desc.Insert(desc.IndexOf("+"), "\n");

		// button text
		switch (_status) {
			case UIWeaponItemStatus.Unlocked:
				// unlock level
				buttonStatus.text = lang.Get("common.unlock");
				// The label appends the hero level the weapon's skill requires.
				buttonCost.text =  lang.Get("common.heroLevel") + _skillConfig.GetHeroSkillInfo(info.skillType).limitHerolevel;

				// disable button
				button.interactable = false;
				break;

			case UIWeaponItemStatus.Unhaving:
				// cost to buy
				buttonStatus.text = lang.Get("common.buy");
				// The leading spaces leave room in the label for the weapon-pieces icon, which is
				// shown only in this state.
				buttonCost.text = "      " + Helper.formatLargeNumber(weaponBaseInfo.cost);

				// enable button
				button.interactable = true;
				break;

			case UIWeaponItemStatus.Unequipped:
				buttonUnequipped.text = lang.Get("common.equip");
				
				// enable button
				button.interactable = true;
				break;
		}

		button.transform.gameObject.SetActive(_status != UIWeaponItemStatus.Equipped);
		buttonEquipped.SetActive(_status == UIWeaponItemStatus.Equipped);
		buttonUnequipped.transform.gameObject.SetActive(_status == UIWeaponItemStatus.Unequipped);
		
		buttonStatus.transform.gameObject.SetActive(_status == UIWeaponItemStatus.Unhaving || _status == UIWeaponItemStatus.Unlocked);
		buttonCost.transform.gameObject.SetActive(_status == UIWeaponItemStatus.Unhaving || _status == UIWeaponItemStatus.Unlocked);
		weaponIcon.SetActive(_status != UIWeaponItemStatus.Unlocked);
		weaponPiecesIcon.SetActive(_status == UIWeaponItemStatus.Unhaving);
	}

	void OnUserCurrentWeaponTypeChange(object value) {
		CheckStatus();
	}

	void OnUserWeaponPieceChange(object value) {
		CheckStatus();
	}

	void OnUserHeroLevelChange(object value) {
		CheckStatus();
	}

	#region Button Events
	/// <summary>
	/// Unlocked never reaches here because its button is not interactable, and Equipped hides the
	/// button.
	/// </summary>
	public void OnButtonClick() {
		if (_status == UIWeaponItemStatus.Unhaving) {
            WeaponTutor.Instance.OnBuyWeapon(weaponType);
			WeaponBaseInfo weaponBaseInfo = _weaponConfig.GetWeaponInfo(weaponType).GetWeaponBaseInfo(1);
            // The purchase is checked against the level-1 cost. Too few pieces opens the shop on
            // its diamond tab instead.
            if (_user.WeaponPieces < weaponBaseInfo.cost) {
                GameController.ShowShopBox(PaySourceVia.UITab, (int)(ShopItemType.Diamond));
            } else {
				// Raising the level before spending the pieces turns level 0 into level 1.
				_user.IncWeaponLevel(weaponType);
				_user.CostWeaponPieces(weaponBaseInfo.cost, 
					new SystemItem(EnumMappingHelper.WeaponTypeLevelUpToSystemItemType(weaponType),(ulong) weaponBaseInfo.level), 
					OtherCostSourceVia.WeaponLevelUP);
				return;
			}
		} else if (_status == UIWeaponItemStatus.Unequipped) {
			// Setting the current weapon makes this the equipped weapon.
			_user.CurrWeaponType = weaponType;
		}
	}
	#endregion
}
