/*
 * Keeps the Spine weapon skin matched to the user's current weapon, at Start and whenever
 * CurrentWeaponType changes; OnDestroy removes the listener.
 */
using UnityEngine;
using Spine.Unity;


[RequireComponent(typeof(SkeletonAnimation))]
public class HeroWeaponSkin : MonoBehaviour
{
	void Start ()
	{
		//	Init weapon
		UpdateWeaponSkin();
		
        UIData.AddListener(UIDataProp.CurrentWeaponType, OnWeaponUpdate);
	}

	void OnDestroy()
	{
        UIData.RemoveListener(UIDataProp.CurrentWeaponType, OnWeaponUpdate);
	}
	
	void Update()
	{

	}

    void OnWeaponUpdate(object value)
	{
		UpdateWeaponSkin();
	}

	void UpdateWeaponSkin()
	{
		//	Get current weapon skin
		int weaponType = User.Instance.CurrWeaponType;
		// Skin name is "weapon" plus the type number, so type 3 gives "weapon3"; the skeleton must
		// define a skin by that name.
		var weaponSkin = "weapon" + weaponType;

		//	Get skeleton animation
        var skeletonAnim = this.GetComponent<SkeletonAnimation>();

		//	Apply skin
        skeletonAnim.Skeleton.SetSkin(weaponSkin);
	}
}
