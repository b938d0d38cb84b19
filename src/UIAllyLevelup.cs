/*
 * Drives the level-up panel for the ally kind chosen by type. Start picks the matching config,
 * draws the panel and subscribes to coin changes, and for the hero also to weapon piece and weapon
 * type changes, so the button and damage figures stay current. Level reads and writes go through
 * GetLevel and SetLevel, which route to the user's level for that kind. A click checks the max
 * level and the coin balance, raises the level, then charges coins. OnDestroy removes the same
 * listeners that Start added.
 */
using MTUnity;
using UnityEngine;
using UnityEngine.UI;

public class UIAllyLevelup : MonoBehaviour
{
    public Text costText;
    public Text damagePromoteText;
    public Text currentDamageText;
    public Text levelText;
    public Button levelupButton;
    public AllyType type;
    public GameObject attackIconButtom;
    /// <summary>
    /// Set once in Start by SetConfig. It stays null if type is none of Hero, Tower or Fairy.
    /// </summary>
    private AllyConfig _config;

    void Start()
    {
        SetConfig();
        UpdateUI();

        UIData.AddListener(UIDataProp.Coin, OnCoinUpdate);
        if (type == AllyType.Hero)
        {
            UIData.AddListener(UIDataProp.WeaponPieces, OnCoinUpdate);
            UIData.AddListener(UIDataProp.CurrentWeaponType, OnCoinUpdate);
        }
    }

    void OnDestroy()
    {
        UIData.RemoveListener(UIDataProp.Coin, OnCoinUpdate);
        if (type == AllyType.Hero)
        {
            UIData.RemoveListener(UIDataProp.WeaponPieces, OnCoinUpdate);
            UIData.RemoveListener(UIDataProp.CurrentWeaponType, OnCoinUpdate);
        }
    }

    public void OnLevelupClick()
    {
        User user = User.Instance;
        int curLevel = GetLevel();
        // These guards repeat the conditions UpdateUI uses to disable the button, so a stale click
        // still cannot go past the max level or spend more coins than the user has.
        if (curLevel >= _config.MaxLevel)
            return;
        
        AllyLevelInfo upgradeInfo = _config.GetLevelInfo(curLevel+1);
        ulong cost = upgradeInfo.cost;
        if (cost > user.Coin)
            return;
        //屬性升級
        SetLevel(curLevel + 1);
        // The level is raised before the coins are charged. The cost record carries the level the
        // ally had before this upgrade.
        user.CostCoin(cost, new SystemItem(EnumMappingHelper.AllyTypeLevelUpToSystemItemType(type), (ulong)curLevel), OtherCostSourceVia.TeamLevelUP);
    }
    
    void OnCoinUpdate(object value)
    {
        UpdateUI();
    }

    /// <summary>
    /// Example: at level 4 of 10 the panel shows "Lv 4" and the cost of level 5. The gain shown is
    /// level 5 base harm minus level 4 base harm, for instance 150 - 120, displayed as "+" followed
    /// by the formatted 30.
    /// </summary>
    void UpdateUI()
    {
        User user = User.Instance;
        int curLevel = GetLevel();
        DamageData curDamageData = _config.GetLevelInfo(curLevel).attackData.damage;
        int maxLevel = _config.MaxLevel;

        //根据当前状态显示
        levelText.text = "Lv " + curLevel;
        UpdateCurrentDamageText();
        // These three elements stay visible only while the level is below the maximum.
        damagePromoteText.gameObject.SetActive(curLevel < maxLevel);
        attackIconButtom.SetActive((curLevel < maxLevel));
        levelupButton.gameObject.SetActive((curLevel < maxLevel));

        //满级状态
        if (curLevel == maxLevel)
        {
            costText.text = "MAX";
            damagePromoteText.text = "MAX";
            levelupButton.interactable = false;
        }
        else
        {
            //升级状态
            AllyLevelInfo upgradeInfo = _config.GetLevelInfo(curLevel+1);
            //升级需求钱
            ulong cost = upgradeInfo.cost;
            costText.text = Helper.formatLargeNumber(cost);
            //升级增加攻击量
            if (cost > user.Coin)
            {
                levelupButton.interactable = false;
            }
            else
            {
                levelupButton.interactable = true;
            }
            float damageAdd = upgradeInfo.attackData.damage.baseHarm.baseHarm - curDamageData.baseHarm.baseHarm;
            damagePromoteText.text = "+" + Helper.formatLargeNumber((ulong)damageAdd);
        }
    }

    /// <summary>
    /// The current figure comes from Hero or DamageSystem, not from the level config used for the
    /// promotion delta.
    /// </summary>
    void UpdateCurrentDamageText()
    {
        float damage = -1;
        switch(type)
        {
            case AllyType.Hero:
                damage = Hero.GetHeroFinalDamage();
                break;
            case AllyType.Tower:
                damage = DamageSystem.CurrentTowerDamage;
                break;
            case AllyType.Fairy:
                damage = DamageSystem.CurrentFairyDamage;
                break;
        }
        currentDamageText.text = Helper.formatLargeNumber((ulong)damage);
    }

    void SetConfig()
    {
        if(type == AllyType.Hero)
        {
            _config = Config.Get<HeroConfig>();
        }
        else if(type == AllyType.Tower)
        {
            _config = Config.Get<TowerConfig>();
        }
        else if(type == AllyType.Fairy)
        {
            _config = Config.Get<FairyConfig>();
        }
    }

    /// <summary>
    /// Returns 0 for any type other than the three handled kinds.
    /// </summary>
    int GetLevel()
    {
        User user = User.Instance;
        if(type == AllyType.Hero)
        {
            return user.HeroLevel;
        }
        if(type == AllyType.Tower)
        {   
            return user.TowerLevel;
        }
        if(type == AllyType.Fairy)
        {
            return user.FairyLevel;
        }
        return 0;
    }

    void SetLevel(int level)
    {
        User user = User.Instance;
        if(type == AllyType.Hero)
        {
            user.HeroLevel = level;
        }
        else if(type == AllyType.Tower)
        {
            user.TowerLevel = level;
        }
        else if(type == AllyType.Fairy)
        {
            user.FairyLevel = level;
        }
    }
}
