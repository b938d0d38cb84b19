/*
 * Shows one hero skill card. UpdateUI shows the skill name, its level once learned, the
 * description and the current level's numbers. It sets the button to MAX, to UNLOCK with the
 * required hero level, or to Level Up, which is enabled only when coins cover the next level's
 * cost. The card refreshes when coins or the hero level change. OnLevelupClick repeats the checks
 * before raising the level and charging coins.
 */
using UnityEngine;
using UnityEngine.UI;


public class UISkillLevelup : MonoBehaviour
{
    public HeroSkillType type;
    public Text skillNameText;
    public Text skillDescriptionText;
    public Text skillNumbersText;
    public Button levelupButton;
    public Text buttonActionText;
    public Text costText;
    public GameObject coinIcon;

    private SkillConfig _config;

    void Start()
    {
        _config = Config.Get<SkillConfig>();
        UpdateUI();
        UIData.AddListener(UIDataProp.Coin, OnUserCoinChange);
        UIData.AddListener(UIDataProp.HeroLevel, OnHeroLevelChange);
    }

    void OnDestroy()
    {
        UIData.RemoveListener(UIDataProp.Coin, OnUserCoinChange);
        UIData.RemoveListener(UIDataProp.HeroLevel, OnHeroLevelChange);
    }

    private void UpdateUI()
    {
        int level = GetLevel();
        User user = User.Instance;
        LangConfig lang = Config.Get<LangConfig>();
        // The localisation keys use the enum's integer value.
        string skillName = lang.Get("skill.name." + (int)type).ToUpper();
        if (level > 0)
        {
            skillName += " Lv." + level;
        }
        skillNameText.text = skillName;
        string descText = lang.Get("skill.desc." + (int)type);
        skillDescriptionText.text = descText;
        skillNumbersText.text = GetNumbersText();

        // button
        HeroSkillInfo skInfo = _config.GetHeroSkillInfo(type);
        // The button state depends on the next level. A missing entry for level + 1, or a missing
        // skill entry, is shown as MAX.
        SkillLevelInfo levelInfo = _config.GetLevelInfo(type, level + 1);
        if (skInfo == null || levelInfo == null)
        {
            // max level
            levelupButton.interactable = false;
            buttonActionText.text = "MAX";
            buttonActionText.alignment = TextAnchor.MiddleCenter;
            costText.gameObject.SetActive(false);
            coinIcon.SetActive(false);
        }
        else
        {
            // A hero below the skill's required level sees UNLOCK, and the cost text shows that
            // level instead of a price.
            if (user.HeroLevel < skInfo.limitHerolevel)
            {
                levelupButton.interactable = false;
                buttonActionText.text = "UNLOCK";
                costText.text = "Hero Lv." + skInfo.limitHerolevel;
                costText.alignment = TextAnchor.UpperCenter;
                coinIcon.SetActive(false);
            }
            else
            {
                coinIcon.SetActive(true);
                if (user.Coin < levelInfo.cost)
                {
                    levelupButton.interactable = false;
                }
                else
                {
                    levelupButton.interactable = true;
                }
                buttonActionText.text = "Level Up";
                // The leading spaces offset the cost within its left-aligned text.
                costText.text = "      " + Helper.formatLargeNumber(levelInfo.cost);
                costText.alignment = TextAnchor.UpperLeft;
            }
        }
    }

    public void OnLevelupClick()
    {
        int level = GetLevel();
        User user = User.Instance;
        HeroSkillInfo skillInfo = _config.GetHeroSkillInfo(type);
        // A click repeats the checks, so it does nothing at max level or below the hero level
        // limit. For example, with 5 level entries a skill at level 5 returns here.
        if (skillInfo == null || level >= skillInfo.infos.Count || user.HeroLevel < skillInfo.limitHerolevel)
        {
            return;
        }
        SkillLevelInfo info = _config.GetLevelInfo(type, level + 1);
        if (user.Coin < info.cost)
        {
            return;
        }
        // The level is raised before coins are charged. The SystemItem records the level as it was
        // before the raise.
        user.IncHeroSkillLevel(type);
        user.CostCoin(info.cost, new SystemItem(EnumMappingHelper.SkillTypeLevelUpToSystemItemType(type), (ulong)level), OtherCostSourceVia.SkillLevelUP);
    }

    void OnUserCoinChange(object value)
    {
        UpdateUI();
    }

    void OnHeroLevelChange(object value)
    {
        UpdateUI();
    }

    int GetLevel()
    {
        User user = User.Instance;
        return user.GetHeroSkillLevel(type);
    }

    string GetNumbersText()
    {
        int level = GetLevel();
        if (level == 0)
        {
            // An unlearned skill shows the numbers for level 1.
            level = 1;
        }
        SkillLevelInfo info = _config.GetLevelInfo(type, level);
        if (type == HeroSkillType.Explosion || type == HeroSkillType.HolyShield || type == HeroSkillType.BlackHole)
        {
            return GetPercentText(info.damage) + " Damage / " + GetDurationText(info.duration);
        }
        else if (type == HeroSkillType.Enrage)
        {
            return GetPercentText(info.damage) + " Damage / " + GetPercentText(info.extra) + " Speed / " + GetDurationText(info.duration);
        }
        else if (type == HeroSkillType.Freeze)
        {
            return GetPercentText(info.damage) + " Freeze Damage / " + GetPercentText(info.extra) + " After Damage / " + GetDurationText(info.duration);
        }
        else
        {
            // Skill types not listed above show "N/A".
            return "N/A";
        }
    }

    string GetPercentText(float value)
    {
        // The 0% format multiplies by 100 and rounds to a whole number, so 0.25 shows as "25%" and
        // 1.5 as "150%".
        return string.Format("{0:0%}", value);
    }

    string GetDurationText(float duration)
    {
        // Up to two decimals are kept and trailing zeros are dropped, so 2.5 shows as "2.5s", 3 as
        // "3s" and 1.256 as "1.26s".
        return string.Format("{0:0.##}s", duration);
    }
}
