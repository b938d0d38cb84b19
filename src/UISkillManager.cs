/*
 * Manages four skill slots on the battle HUD. The slot at heroBasePanelIndex holds the hero's own
 * skill, whose charges are shown by signal lights and refilled by a cooldown ticked in Update. The
 * other slots hold one-shot skills added by ReceiveSkill and destroyed when clicked.
 * ChangeHeroSkillCount is the one place that sets the charge count, the lights, the cooldown fill
 * and the shade, and every path that changes charges goes through it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISkillManager : MonoBehaviour
{
    public Hero hero;
    public GameObject[] SkillButtonPrefabs;
    public Transform[] skillBasePanel;
    public int heroBasePanelIndex;

    public GameObject[] heroSkillSignalLights;
    public Image heroCooldown;
    public GameObject heroSkillLock;
    public GameObject[] heroSkillShades;

    private int _heroSkillCount;
    private HeroSkillType[] currentSkills;
    private GameObject[] skillObjects;
    private CdController _heroSkillCd = new CdController();

    void Awake()
    {
        // Fixes the slot count at four, so skillBasePanel needs at least four entries.
        currentSkills = new HeroSkillType[]{ HeroSkillType.Undefined, HeroSkillType.Undefined, 
            HeroSkillType.Undefined, HeroSkillType.Undefined };
        skillObjects = new GameObject[currentSkills.Length];
    }

    void AddSkill(HeroSkillType type, int index)
    {
        currentSkills[index] = type;
        if (type != HeroSkillType.Undefined)
        {
            // Button prefabs are indexed by skill type value; SetParent with false keeps the
            // prefab's local layout inside the slot panel.
            var skillButton = Instantiate(SkillButtonPrefabs[(int)type], Vector3.zero, Quaternion.identity);
            skillButton.transform.SetParent(skillBasePanel[index].transform, false);
            skillButton.GetComponent<Button>().onClick.AddListener(delegate { ClickSkill(skillButton, index); });
            skillObjects[index] = skillButton;
        }
    }

    void ChangeHeroSkillCount(int count, bool reset=true)
    {
        Debug.Log("ChangeHeroSkillCount\tcount = " + count + ",reset = " + reset);
        // With reset the cooldown is stopped first, so that it restarts from zero if charges are
        // still below the light count.
        if (reset)
        {
            _heroSkillCd.Active = false;
        }
        int lightCount = count;
        _heroSkillCount = count;
        if (currentSkills[heroBasePanelIndex] == HeroSkillType.Undefined)
        {
            lightCount = 0;
            _heroSkillCount = 0;
            heroCooldown.fillAmount = 0;
        }
        else
        {
            // With 3 lights, 1 charge starts the cooldown; its finish raises the count to 2 and
            // restarts it, and at 3 it stays stopped with an empty fill. Spending a charge passes
            // reset false, so a running cooldown keeps its progress.
            if (_heroSkillCount < heroSkillSignalLights.Length)
            {
                if (!_heroSkillCd.Active)
                {
                    _heroSkillCd.Active = true;
                    _heroSkillCd.UpdateActiveTime();
                    heroCooldown.fillAmount = 0;
                }
            }
            else
            {
                heroCooldown.fillAmount = 0;
            }
            // With no charges the button is hidden and the shade for the current skill type is
            // shown in its place.
            skillObjects[heroBasePanelIndex].SetActive(_heroSkillCount > 0);
            heroSkillShades[(int)currentSkills[heroBasePanelIndex]].SetActive(_heroSkillCount == 0);
        }
        for (int i = 0; i < heroSkillSignalLights.Length; i++)
        {
            heroSkillSignalLights[i].SetActive(i < lightCount);
        }
    }

    void ClickSkill(GameObject obj, int index)
    {
        Debug.Log("click:" + index + " type:" + currentSkills[index].ToString());
        if (index == heroBasePanelIndex)
        {
            if (_heroSkillCount < 1)
            {
                return;
            }
            hero.ReleaseSkill(currentSkills[index]);
            BattleController.instance.BattleTrack.heroSkillUsedNum++;
            ChangeHeroSkillCount(_heroSkillCount - 1, false);
        }
        else
        {
            // Other slots are single use: the skill fires, its use count per type is tracked, and
            // the slot is emptied for the next ReceiveSkill.
            hero.ReleaseSkill(currentSkills[index]);
            BattleController.instance.BattleTrack.skillsUsedNum[(int)currentSkills[index]]++;
            currentSkills[index] = HeroSkillType.Undefined;
            skillObjects[index] = null;
            Destroy(obj);
        }
    }

    /// <summary>
    /// Reset
    /// </summary>
    public void Reset()
    {
        // Returns early if Awake has not run yet.
        if (currentSkills == null)
        {
            return;
        }
        for (int i = 0; i < currentSkills.Length; i++)
        {
            if (i == heroBasePanelIndex)
            {
                continue;
            }
            currentSkills[i] = HeroSkillType.Undefined;
            GameObject obj = skillObjects[i];
            if (obj != null)
            {
                Destroy(obj);
                skillObjects[i] = null;
            }
        }

        // The hero skill keeps its slot and restarts at one charge.
        ChangeHeroSkillCount(1, true);
    }

    public void ReceiveSkill(HeroSkillType type)
    {
        for (int i = 0; i < currentSkills.Length; i++)
        {
            if (heroBasePanelIndex == i)
            {
                continue;
            }
            // Fills the first empty slot that is not the hero slot; if all are taken, the skill is
            // not added.
            if (currentSkills[i] == HeroSkillType.Undefined)
            {
                AddSkill(type, i);
                break;
            }
        }
    }

    public void UpdateHeroSkill(HeroSkillType type, float length)
    {
        for (int i = 0; i < heroSkillShades.Length; i++)
        {
            heroSkillShades[i].SetActive(i == (int)type);
        }
        if (null != skillObjects[heroBasePanelIndex])
        {
            Destroy(skillObjects[heroBasePanelIndex]);
        }
        AddSkill(type, heroBasePanelIndex);
        // The new cooldown length takes effect from the restart that ChangeHeroSkillCount performs
        // next.
        _heroSkillCd.timeLength = length;
        ChangeHeroSkillCount(1, true);
        heroSkillLock.SetActive(type == HeroSkillType.Undefined);
        Debug.Log("UpdateHeroSkill\tindex = " + heroBasePanelIndex);
    }

    void Update()
    {
        if (_heroSkillCd.Active)
        {
            // Each finished cooldown adds one charge and, through reset, starts the next cooldown
            // unless the maximum has been reached.
            if (_heroSkillCd.Finished())
            {
                ChangeHeroSkillCount(_heroSkillCount + 1, true);
            }
            else
            {
                heroCooldown.fillAmount = _heroSkillCd.GetProgress();
            }
        }
    }
}
