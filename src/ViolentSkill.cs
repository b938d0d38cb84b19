/*
 * Runs the Enrage skill. The Active setter plays a sound when enabling, sets the timer's active
 * flag, restarts the timer and shows or hides the effect objects. Update switches it off when the
 * timer finishes, and Hero reads attackTimes and scaleTimes while it is on. UpdateData reloads the
 * multipliers and duration at start and whenever the skill level changes.
 */
using UnityEngine;

public class ViolentSkill : MonoBehaviour
{
    public GameObject[] effects;
    public float attackTimes;
    public float speedTimes;
    public CdController skillCd;
    public float scaleTimes;

    public bool Active
    {
        get
        {
            return skillCd.Active;
        }
        set
        {
            if (value)
            {
                SoundManager.Instance.PlaySound(SoundManager.Instance.skillEnrage);
            }
            skillCd.Active = value;
            // The timer restarts on both enable and disable.
            skillCd.UpdateActiveTime();
            SetEffectActive(value);
        }
    }

    void Awake()
    {
        // Starting inactive hides the effects before the level data loads.
        Active = false;
        UpdateData();

        UIData.AddListener(UIDataProp.HeroSkillLevel, OnUserSkillLevelChange);
    }

    void OnDestroy()
    {
        UIData.RemoveListener(UIDataProp.HeroSkillLevel, OnUserSkillLevelChange);
    }

    void UpdateData()
    {
        int level = User.Instance.GetHeroSkillLevel(HeroSkillType.Enrage);
        if (level > 0)
        {
            var skillConfig = Config.Get<SkillConfig>();
            var skillInfo = skillConfig.GetHeroSkillInfo(HeroSkillType.Enrage).GetLevelInfo(level);
            // damage feeds attackTimes, extra feeds speedTimes and duration sets the timer length;
            // scaleTimes comes only from the inspector. At level 0 all of these keep their
            // inspector values.
            attackTimes = skillInfo.damage;
            speedTimes = skillInfo.extra;
            skillCd.timeLength = skillInfo.duration;
        }
    }

    void OnUserSkillLevelChange(object value)
    {
        UpdateData();
    }

    void Update ()
    {
        if (skillCd.Finished())
        {
            Active = false;
        }
    }

    void SetEffectActive(bool value)
    {
        foreach(var effect in effects)
        {
            effect.SetActive(value);
        }
    }
}
