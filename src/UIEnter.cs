/*
 * Runs the level selection screen. _currLevel is capped at the configured maximum and stepped by
 * the previous and next buttons. Each level shows one background and one enemy group, created from
 * prefabs on first visit and cached. Start picks the user's level and registers life and progress
 * listeners, which OnDestroy removes. Later enables resync from LevelController. The buttons show
 * lock, heart or play depending on whether the level is locked and whether the user has lives
 * left.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

using MTUnity;

public class UIEnter : MonoBehaviour
{
    public Text gateName;
    public GameObject lockButton;
    public GameObject heartButton;
    public GameObject playButton;
    public GameObject bgHolder;
    public GameObject enemiesHolder;

    public GameObject[] enemyPrefabs;

    private int _currLevel;
    private User _user;
    private LevelConfig _levelConfig;
    private LangConfig _langConfig;

    /// <summary>
    /// On first activation OnEnable runs before Start. This flag stops OnEnable from using
    /// _levelConfig, _langConfig and _user before Start has set them.
    /// </summary>
    private bool _started = false;

    /// <summary>
    /// These caches map a level to its created object, so each prefab is instantiated at most once
    /// for the life of this screen.
    /// </summary>
    Dictionary<int, GameObject> _bgs = new Dictionary<int, GameObject>();
    Dictionary<int, GameObject> _enemies = new Dictionary<int, GameObject>();

    public int SelectedLevel
    {
        get
        {
            return _currLevel;
        }
    }

    public void OnPreGateButtonCliked()
    {
        // Level 1 is the lowest level the previous button can reach.
        if (_currLevel > 1)
        {
            SetCurrLevel(_currLevel - 1, true);
        }
    }

    public void OnNextGateButtonCliked()
    {
        if (_levelConfig.GetMaxLevel() > _currLevel)
        {
            SetCurrLevel(_currLevel + 1, true);
        }
    }

    public void OnSettingButtonCliked()
    {
        GameController.Instance.ShowMultiFunc();
    }

    public void OnPlayButtonCliked()
    {
        GameController.Instance.EnterBattle();
    }

    public void OnHeartButtonCliked()
    {
        GameController.ShowShopBox(PaySourceVia.UITab, ShopTabSelector.TAB_MATERIAL);
    }

    public void OnLockedButtonClicked()
    {
        GameController.ShowMessage(LangConfig.Instance.Get("msg.title.notice"), LangConfig.Instance.Get("msg.levelLocked"));
    }

    void Start()
    {
        _started = true;

        _user = User.Instance;
        _levelConfig = Config.Get<LevelConfig>();
        _langConfig = Config.Get<LangConfig>();
        // True here passes the initial selection to LevelController.
        SetCurrLevel(_user.Level, true);

        UIData.AddListener(UIDataProp.MaxLevelPassed, OnUserMaxLevelPassed);
        UIData.AddListener(UIDataProp.CurrentLife, OnUserCurrentLifeChange);
        Tracker.Instance.TrackEnterMap(true);

        // The camera's orthographic size is reset each time this screen starts.
        Camera.main.orthographicSize = 9.593f;
    }

    void OnDestroy()
    {
        UIData.RemoveListener(UIDataProp.MaxLevelPassed, OnUserMaxLevelPassed);
        UIData.RemoveListener(UIDataProp.CurrentLife, OnUserCurrentLifeChange);
    }

    void OnEnable()
    {
        Debug.Log("UIEnter OnEnable");
        if (_started)
        {
            int currentLevel = LevelController.Instance.CurrentLevel;
            // False here, because the level came from LevelController and does not need to be
            // written back.
            SetCurrLevel(currentLevel, false);

            Tracker.Instance.TrackEnterMap(false);
        }
    }

    private void SetObjectsByLevel(int level, Dictionary<int, GameObject> cache, GameObject[] prefabs, Transform holder)
    {
        // hide all
        foreach (KeyValuePair<int, GameObject> pair in cache)
        {
            // Every cached object is hidden first, so at most one per cache is visible afterwards.
            pair.Value.SetActive(false);
        }

        if (!cache.ContainsKey(level))
        {
            // When no prefab exists for the level, nothing is shown. For example, with 5 prefabs,
            // level 5 leaves the holder empty. The prefab array is indexed by level directly.
            if (prefabs.Length <= level)
            {
                return;
            }
            GameObject o = GameObject.Instantiate(prefabs[level]);
            // Passing false keeps the prefab's local layout relative to the holder.
            o.transform.SetParent(holder, false);
            cache.Add(level, o);
        }
        cache[level].SetActive(true);
    }

    private void SetCurrLevel(int level, bool updateLevelController)
    {
        // Only the upper bound is enforced here. With a maximum of 20, a user level of 25 becomes
        // 20.
        _currLevel = Mathf.Min(level, _levelConfig.GetMaxLevel());

        Backgrounds bg = SingleObject.Get<Backgrounds>();
        gateName.text = _langConfig.Get("gate.name." + _currLevel);

        SetObjectsByLevel(_currLevel, _bgs, bg.backgroundPrefabs, bgHolder.transform);
        SetObjectsByLevel(_currLevel, _enemies, enemyPrefabs, enemiesHolder.transform);
        UpdateButtons();

        if (updateLevelController)
        {
            LevelController.Instance.InitWithLevelSelected(_currLevel, false);
        }
    }

    private void UpdateButtons()
    {
        // Take a user level of 3 with no lives as an example. Level 4 shows only the lock button,
        // and level 3 shows only the heart, which opens the material shop.
        bool isLocked = _currLevel > _user.Level;
        bool noLife = _user.CurrentLife == 0;
        if (isLocked)
        {
            heartButton.SetActive(false);
            playButton.SetActive(false);
            lockButton.SetActive(true);
        }
        else
        {
            heartButton.SetActive(noLife);
            playButton.SetActive(!noLife);
            lockButton.SetActive(false);
        }
    }

    void OnUserMaxLevelPassed(object value)
    {
        UpdateButtons();
    }

    void OnUserCurrentLifeChange(object value)
    {
        UpdateButtons();
    }
}
