/*
 * Guides the player to buy a configured weapon in three steps: open the weapon UI, press buy for
 * that weapon, then close the guide. Calls from outside advance it only in the matching state.
 * Each step records progress with the tracker and updates the guide mask, the finger and the NPC
 * dialog.
 */
using UnityEngine;

public enum WeaponTutorState
{
	Disabled,
	OpenWeaponUI,
	BuyWeapon,
}

public class WeaponTutor : MonoBehaviour
{
	public RectTransform openWeaponUIButton;
	public UnityEngine.UI.ScrollRect withOpenWeaponUIButtonScrollRect;
	public RectTransform buyWeaponUIButton;

	public RectTransform whitBuyWeaponUIButtonItem;

	private WeaponTutorState _state;

	public static WeaponTutor Instance
	{
		get
		{
			return MTUnity.SingleObject.Get<WeaponTutor>();
		}
	}

	public void OnLevelUpShow()
	{
		// Starts the guide whenever the user meets the level limit and owns no level of the guided
		// weapon, whatever the current state.
		if (CanWeaponGuide())
		{
			Step1();
		}
	}

	public void OnOpenWeaponUI()
	{
		if (_state == WeaponTutorState.OpenWeaponUI)
		{
			Step2();
		}
	}
	/// <summary>
	/// 在单击pack界面的武器想要购买的时候的调用的方法
	/// </summary>
	/// <param name="weaponType">刚才被点击的武器类型</param>
	/// <returns></returns>
	public bool OnBuyWeapon(int weaponType)
	{
		// Returns true only for the configured guide weapon, and only while waiting for the buy
		// step.
		if (_state == WeaponTutorState.BuyWeapon && Config.Get<WeaponConfig>().weaponGuideBuyType == weaponType)
		{
			Step3();
			return true;
		}
		return false;
	}

	private bool CanWeaponGuide()
	{
		var user = User.Instance;
		WeaponConfig config = Config.Get<WeaponConfig>();
		if (user.Level >= config.weaponGuideLimitHeroLevel && user.GetWeaponLevel(config.weaponGuideBuyType) == 0)
		{
			return true;
		}
		return false;
	}
	//第一步 单击open 图标（把mask蒙上 显示起来武器图标的物品按钮）
	private void Step1()
	{
		Debug.Log("Step1");
		Tracker.Instance.TrackGuide(GuideType.WeaponLevelUp, 1);
		_state = WeaponTutorState.OpenWeaponUI;
		GameController.Instance.ShowGuideMask(openWeaponUIButton, 1.1f);
		GameController.Instance.ShowGuideFinger(openWeaponUIButton.position);
		// Vertical scrolling is locked so the masked open button cannot scroll away from the mask;
		// Step2 unlocks it.
		withOpenWeaponUIButtonScrollRect.vertical = false;
		GameController.ShowNPCBox(LangConfig.Instance.Get("tutor.weapon.intoUI"), null, false);
	}
	//第二步 指导进入pack界面购买武器
	private void Step2()
	{
		Debug.Log("Step2");
		Tracker.Instance.TrackGuide(GuideType.WeaponLevelUp, 2);
		_state = WeaponTutorState.BuyWeapon;
		GameController.Instance.ShowGuideMask(whitBuyWeaponUIButtonItem, 1.1f);
		GameController.Instance.ShowGuideFinger(buyWeaponUIButton.position);
		withOpenWeaponUIButtonScrollRect.vertical = true;
		GameController.ShowNPCBox(LangConfig.Instance.Get("tutor.weapon.buyWeapon"), null, false);
	}
	//第三步 指导终结
	private void Step3()
	{
		Debug.Log("Step3");
		Tracker.Instance.TrackGuide(GuideType.WeaponLevelUp, 3);
		_state = WeaponTutorState.Disabled;
		GameController.Instance.HideGuideMask();
		GameController.Instance.HideGuideFinger();
		GameController.CloseNPCBox();
	}
}
