/*
 * Shows the equipped weapon's name, level, description and stats, the cost of its next level, and
 * a level-up button. It redraws in full on every coin, current-weapon or weapon-pieces change,
 * subscribing in Start and unsubscribing in OnDestroy. A current weapon of -1 shows a default
 * placeholder with the button disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIWeaponLevelup : MonoBehaviour {
	public Button levelupButton;
	public Text costText;
	public Text nameText;
	public Text descText;
	public Text numbersText;
	public Text weaponPieceText;

	public Image iconPanel;
	public Sprite defaultWeapon;
	public Sprite[] weaponSprites;

	private int _weaponType;
	private WeaponConfig _config;

	// Use this for initialization
	void Start () {
		_config = Config.Get<WeaponConfig>();

		UpdateUI();
		UIData.AddListener(UIDataProp.Coin, OnUserPropChange);
		UIData.AddListener(UIDataProp.CurrentWeaponType, OnUserPropChange);
		UIData.AddListener(UIDataProp.WeaponPieces, OnUserPropChange);
	}
	
	void OnDestroy() {
		UIData.RemoveListener(UIDataProp.Coin, OnUserPropChange);
		UIData.RemoveListener(UIDataProp.CurrentWeaponType, OnUserPropChange);
		UIData.RemoveListener(UIDataProp.WeaponPieces, OnUserPropChange);
	}

	void OnUserPropChange(object value) {
		UpdateUI();
	}

	void UpdateUI() {		
		User user = User.Instance;

		// _weaponType is refreshed on each redraw, and OnLevelupClick relies on this cached value.
		_weaponType = user.CurrWeaponType;
        weaponPieceText.text = Helper.formatLargeNumber(user.WeaponPieces);

		if (_weaponType == -1) {
			nameText.text = "Little Sword" ;
			descText.text = "Tap the book to unlock weapons";
			numbersText.text = string.Empty;
			costText.text = "N/A";

			levelupButton.interactable = false;
			iconPanel.sprite = defaultWeapon;
			return;
		}

		// weaponSprites is indexed directly by weapon type, so its order must match the weapon
		// type numbers.
		iconPanel.sprite = weaponSprites[_weaponType];

		// get weapon basic info
		int level = user.GetWeaponLevel(_weaponType);
		LangConfig lang = Config.Get<LangConfig>();
		string weaponName = lang.Get("weapon.name." + _weaponType);
		
		nameText.text = weaponName + " Lv." + level;
		descText.text = lang.Get("weapon.desc." + _weaponType);

		WeaponBaseInfo weaponInfo = _config.GetWeaponInfo(_weaponType).GetWeaponBaseInfo(level);
		numbersText.text = weaponInfo.GetAttackDes();

		// The number of level entries is the top level. With 5 entries, level 5 shows MAX, while
		// level 3 shows the level-4 cost.
		int maxLevel = _config.GetWeaponInfo(_weaponType).infos.Count;
		if (level >= maxLevel) {
			levelupButton.interactable = false;
			costText.text = "MAX";
			return;
		} else {
			WeaponBaseInfo nextWeaponInfo = _config.GetWeaponInfo(_weaponType).GetWeaponBaseInfo(level + 1);
			// The button is enabled only when the next level's cost fits the current weapon
			// pieces.
			levelupButton.interactable = nextWeaponInfo.cost <= user.WeaponPieces;
			costText.text = Helper.formatLargeNumber(nextWeaponInfo.cost);
		}
	}

	#region Button event listeners
	/// <summary>
	/// Repeats the max-level and cost checks from UpdateUI before it raises the level.
	/// </summary>
	public void OnLevelupClick() {
		User user = User.Instance;
		int level = user.GetWeaponLevel(_weaponType);
		int maxLevel = _config.GetWeaponInfo(_weaponType).infos.Count;
		WeaponBaseInfo nextWeaponInfo = _config.GetWeaponInfo(_weaponType).GetWeaponBaseInfo(level + 1);
		if (level >= maxLevel) {
			return;
		}
		if (nextWeaponInfo.cost > user.WeaponPieces) {
			return;
		}

		user.IncWeaponLevel(_weaponType);
		// The SystemItem records the level held before the raise.
		user.CostWeaponPieces(nextWeaponInfo.cost, 
			new SystemItem(EnumMappingHelper.WeaponTypeLevelUpToSystemItemType(_weaponType),(ulong) level), OtherCostSourceVia.WeaponLevelUP);
	}
	#endregion
}
