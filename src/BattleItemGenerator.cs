/*
 * Spawns and tracks the collectibles of a battle. Update drives three cooldowns that drop a
 * weighted-random hero skill, a resurrection stone and a treasure chest from above the stage.
 * Callers use GenerateItemFromMob and GenerateCoinAsFountain to burst coins, chests, diamonds and
 * weapon pieces out of a position. Non-skill items come from an ObjectPool looked up by prefab
 * name and go back through RemoveBattleItem. Awake builds the lookup tables and UI positions
 * before Reset restarts the cooldowns. While disabled and the battle state is Finished, everything
 * left on the field is auto-collected.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class BattleItemGenerator : MonoBehaviour
{
    //exposed fields
    public GameObject[] skillItemPrefabs;
    public GameObject battleItemHolder;
    public GameObject UIBattleItemHolder;
    public GameObject[] UIBattleItems;

    //private fields
    private CdController _skillItemCD;
    private CdController _reStoneCD;
    private CdController _treasureCD;
    /// <summary>
    /// Per-skill drop weights, copied from config with skills the user has not leveled set to zero;
    /// rebuilt only on a first-time reset and kept across later ones.
    /// </summary>
    private int[] _skillWeights;
    /// <summary>
    /// Kept in UIBattleItemHolder's local space. Index 0 is the coin destination, 1 diamonds, 2
    /// weapon pieces and 3 the resurrection stone; there is one slot more than there are UI items.
    /// </summary>
    private Vector2[] _uiPositions;//hold the UI localposition for usage
    /// <summary>
    /// Filled in Awake from the pool's entry order; GetBattleItem resolves an item type to its
    /// pooled prefab through it.
    /// </summary>
    private Dictionary<BattleItemType, string> typeToObjName;

    private BattleItemDropConfig _config;
    private ObjectPool _obPool;

    /// <summary>
    /// _enabled gates sky drops in Update; _showCD writes the cooldown debug text every frame.
    /// </summary>
    private bool _enabled = false, _showCD = false;

    public static BattleItemGenerator Instance {
        get {
            return MTUnity.SingleObject.Get<BattleItemGenerator>();
        }
    }

    public void Enable() { _enabled = true; }
    public void Disable() { _enabled = false; }

    public bool ShowBattleCD {
        get { return _showCD; }
        set { _showCD = value; }
    }

    /// <summary>
    /// When RandomByWeight picks weight index i, the skill dropped is entry i here, so this order
    /// must follow skillDropWeights in the config.
    /// </summary>
    HeroSkillType[] skillTypeByConfigOrder = new HeroSkillType[] {
        HeroSkillType.Enrage,
        HeroSkillType.Explosion,
        HeroSkillType.Freeze,
        HeroSkillType.HolyShield,
        HeroSkillType.BlackHole
    };

    /// <summary>
    /// A mob fountain's item count is drawn from this table, so 1 and 2 are each twice as likely as
    /// 3 or 4.
    /// </summary>
    int[] randomCoinNum = new int[] { 1, 1, 2, 2, 3, 4 };

    //MonoBehaviour

    void Awake() {
        // Starts disabled, so nothing drops from the sky until Enable is called.
        Disable();
        _config = Config.Get<BattleItemDropConfig>();
        _obPool = GetComponent<ObjectPool>();

        _skillItemCD = new CdController();
        _treasureCD = new CdController();
        _reStoneCD = new CdController();
        // The extra slot is filled 125 units below the last UI item's position.
        _uiPositions = new Vector2[UIBattleItems.Length + 1] ;//1 for title hint pos
        for (int i = 0; i < UIBattleItems.Length; ++i) {
            _uiPositions[i] = UIBattleItemHolder.transform.InverseTransformPoint(UIBattleItems[i].transform.position);
            if(i == UIBattleItems.Length - 1) {
                _uiPositions[i+1] = _uiPositions[i] + new Vector2(0, -125);
            }
        }
        
        typeToObjName = new Dictionary<BattleItemType, string>();
        // Pool entry i is taken as the prefab for BattleItemType i, so the entries must be listed
        // in enum order. A type past the last entry has no key, and GetBattleItem throws
        // KeyNotFoundException for it.
        for (int i = 0; i < _obPool.entries.Length; ++i) {
            typeToObjName.Add((BattleItemType)i, _obPool.entries[i].prefab.name);
        }
    }

    /// <summary>
    /// Restarts the drop cooldowns and clears the field. On a later reset, a stone tagged
    /// ResurrectionStone under the UI holder survives and is snapped to its destination. On the
    /// first reset, every UI child is destroyed.
    /// </summary>
    public void Reset(bool firstTimeIn) {
        ResetSkyDropCD(firstTimeIn);
        ResetSkillWeights(firstTimeIn);

        //clear all battle item
        foreach(Transform child in battleItemHolder.transform) {
            // These items are destroyed, not returned to the pool.
            GameObject.Destroy(child.gameObject);
        }

        //clear the UI field; re stone won't be cleared, but it'll be updated to UIPos, should be quick set
        foreach (Transform child in UIBattleItemHolder.transform) {
            if( !firstTimeIn && child.gameObject.tag == "ResurrectionStone") {
                child.gameObject.GetComponent<ReStoneInBattle>().QuickSetPos();
            }else {
                GameObject.Destroy(child.gameObject);
            }
        }
    }

    /// <summary>
    /// The skill cooldown always restarts with a random delay. The treasure cooldown is only
    /// re-activated on the first call, but its count is restarted from TreasureManager every time.
    /// The stone cooldown runs only in turns where ResurrectionManager says a stone will spawn.
    /// </summary>
    private void ResetSkyDropCD(bool firstTime) {
        //skill
        _skillItemCD.Active = true;
        _skillItemCD.StartCount(_config.skillDropSection.randomValue);

        //chest
        if (firstTime)
            _treasureCD.Active = true;
        _treasureCD.StartCount(TreasureManager.Instance.GetNextTreasureGeneTime());

        //res stone
        _reStoneCD.Active = false;
        if (ResurrectionManager.Instance.WillGenerateStoneInThisTurn()) {
            _reStoneCD.Active = true;
            _reStoneCD.StartCount(ResurrectionManager.Instance.GetGenerateTime());
        }
    }

    /// <summary>
    /// A skill whose level is 0 or below gets weight 0, so it cannot be picked while any other
    /// weight is positive. Index i is cast straight to HeroSkillType for the level lookup.
    /// </summary>
    private void ResetSkillWeights(bool firstTimeIn) {
        if (!firstTimeIn) return;
        // Cloned so that zeroing entries leaves the config's array untouched.
        _skillWeights = (int[])_config.skillDropWeights.Clone();

        int nonZeroCount = _skillWeights.Length;
        for (int i=0; i<_skillWeights.Length; ++i) {
            HeroSkillType sType = (HeroSkillType)i;
            if (User.Instance.GetHeroSkillLevel(sType) <= 0) {
                _skillWeights[i] = 0;
                --nonZeroCount;
            }
        }
        // With every weight zero, RandomByWeight still returns a skill: the last entry of
        // skillTypeByConfigOrder.
        if (nonZeroCount == 0) {
            Debug.LogWarning("No hero skill unlocked");
        }
    }

    void Update() {
        if (_showCD)
            ShowCD();
        // While disabled, AutoCollectAll runs on every frame for as long as the battle state is
        // Finished.
        if (!_enabled) {
            //game finished, auto collect all
            if (BattleController.instance.state == GameState.Finished) {
                AutoCollectAll();
            }
            return;
        }
        UpdateSkyDrop();
    }

    private void ShowCD() {
        UnityEngine.UI.Text treasureCdText = Helper.findUIText("tcdText");
        UnityEngine.UI.Text reStoneCdText = Helper.findUIText("rcdText");
        treasureCdText.text = "treasure " + _treasureCD.ToString();

        string turnInfo = string.Format(" CurT:{0},TarT:{1} ", ResurrectionManager.Instance.CurrentTurn, ResurrectionManager.Instance.TurnToGenerateStone);
        reStoneCdText.text = turnInfo + "reStone " + _reStoneCD.ToString();
    }

    /// <summary>
    /// Each cooldown drops at most one item per frame. The skill cooldown is rearmed with a fresh
    /// random length right after it drops. The stone and chest cooldowns are deactivated, so each
    /// drops at most once until ResetSkyDropCD starts it again.
    /// </summary>
    private void UpdateSkyDrop() {
        //skill, will be dropped no matter whether user already get/using it
        if (_skillItemCD.Finished()) {
            HeroSkillType skillType = RandomByWeight<HeroSkillType>(skillTypeByConfigOrder, _skillWeights);
            RandomGenerateOneItemFromSky(BattleItemType.Skill, skillType);

            _skillItemCD.timeLength = _config.skillDropSection.randomValue;
            _skillItemCD.UpdateActiveTime();
        }

        if (ResurrectionManager.Instance.WillGenerateStoneInThisTurn() && _reStoneCD.Finished()) {
            RandomGenerateOneItemFromSky(BattleItemType.ResurrectionStone);
            _reStoneCD.Active = false;
        }

        if (_treasureCD.Finished()) {
            RandomGenerateOneItemFromSky(BattleItemType.TreasureChest);
            _treasureCD.Active = false;
        }
    }

    private void RandomGenerateOneItemFromSky(BattleItemType iType, HeroSkillType sType = HeroSkillType.Undefined) {
        // Random x in [-8, 8] at height 10, on the battle item depth.
        Vector3 genePosition = new Vector3(UnityEngine.Random.Range(-8f, 8f), 10f, Z.BattleItem);

        GameObject obj = null;
        if (iType == BattleItemType.Skill) {
            // Skill items use the prefab at the skill type's index and are instantiated, not
            // pooled; SkillInBattle destroys itself when collected.
            obj = Instantiate(skillItemPrefabs[(int)sType], genePosition, Quaternion.identity);
            obj.transform.SetParent(battleItemHolder.transform);
        } else {
            obj = GetBattleItem(iType);
        }

        // The pool can return null; the drop is then skipped with a warning.
        if (obj == null) {
            Debug.LogWarning("!!!!!!!!!!! Null BattleItem GenerateFrom Sky " + iType);
            return;
        }

        obj.transform.position = genePosition;
        obj.transform.SetParent(battleItemHolder.transform, true);
        if(iType == BattleItemType.ResurrectionStone) {
            ReStoneInBattle rStone = obj.GetComponent<ReStoneInBattle>();
            // The turn stats mark reStoneCollect as soon as the stone spawns, before any pickup.
            rStone.FlyDestination = _uiPositions[3];
            BattleController.instance.BattleStatsOnTurn.reStoneCollect = true;
        }
            
    }

    private GameObject GetBattleItem(BattleItemType type) {
        string name = typeToObjName[type];
        return _obPool.GetObjectForType(name, false);
    }

    /// <summary>
    /// Rolls a mob's drops in order. First comes either a coin chest or loose coins, never both.
    /// Next is an independent diamond roll, then weapon pieces for every class except Mob. The
    /// class value indexes every per-class config array. Example: a coinChestDropRate of 0.2 takes
    /// the chest when Random.value &lt;= 0.2, about one time in five.
    /// </summary>
    public void GenerateItemFromMob(Vector2 generatePos, MobClassType type) {
        int mobClass = (int)type;
        int curLevel = LevelController.Instance.CurrentLevel;
        int curStage = LevelController.Instance.CurrentStage;

        float coinChestP = _config.coinChestDropRate[mobClass];
        float diamondP = _config.diamondDropRate[mobClass];
        bool dropWeapon = !(type == MobClassType.Mob);
       
        Vector3 genePos = new Vector3(generatePos.x, generatePos.y, Z.BattleItem);

        //coin chest
        if (UnityEngine.Random.value <= coinChestP) {
            int coinTotal = (int)(Config.Get<LevelConfig>().GetStage(curLevel, curStage).coinInTreasure[mobClass].randomValue);
            DoGenerateItemFromMob(genePos, BattleItemType.CoinChest, coinTotal);
        } else {
            int coin = (int)(Config.Get<LevelConfig>().GetStage(curLevel, curStage).coin[mobClass].randomValue);
            DoGenerateItemFromMobAsFountain(genePos, BattleItemType.Coin, coin);
        }

        //diamond
        if (UnityEngine.Random.value <= diamondP) {
            int dia = _config.diamondDropNum[mobClass];
            DoGenerateItemFromMob(genePos, BattleItemType.Diamond, dia);
        }

        //weapon piece
        if (dropWeapon) {
            int weaponPieceNum = (int)(Config.Get<LevelConfig>().GetStage(curLevel, curStage).weaponPieces[mobClass].randomValue);
            DoGenerateItemFromMobAsFountain(genePos, BattleItemType.WeaponPiece, weaponPieceNum);
        }
    }

    public void DoGenerateItemFromMobAsFountain(Vector3 generatePos, BattleItemType type, int totalValue) {
        // Example: a total of 7 with a drawn count of 3 gives 7 / 3 = 2 per item by integer
        // division, so only 6 is handed out. A smaller positive total shrinks the count: a total
        // of 2 with a count of 4 gives 2 items worth 1. A total of 0 keeps the count, and each
        // item is worth 0.
        int itemNum = randomCoinNum[UnityEngine.Random.Range(0, randomCoinNum.Length)];

        if (totalValue < itemNum && totalValue > 0)
            itemNum = totalValue;
        float valueForEachCoinItem = totalValue / itemNum;

        int randomForce = 0;
        GameObject obj = null;
        for (int i=0; i<itemNum; ++i) {
            obj = GetBattleItem(type);
            // Stops early when the pool has no object left.
            if (obj == null) break;

            obj.transform.position = generatePos;
            obj.transform.SetParent(battleItemHolder.transform, true);

            // A downward direction is mirrored so items always burst upward. The force is an int
            // in [400, 700).
            Vector2 shootDirection = UnityEngine.Random.insideUnitCircle.normalized;
            if (shootDirection.y < 0)
                shootDirection = new Vector2(shootDirection.x, -shootDirection.y);
            randomForce = UnityEngine.Random.Range(400, 700);
            
            obj.GetComponent<Rigidbody2D>().AddForce(shootDirection * randomForce);
            
            if (type == BattleItemType.Coin) {
                obj.GetComponent<CoinInBattle>().Cost = valueForEachCoinItem;
                obj.GetComponent<CoinInBattle>().FlyDestination = _uiPositions[0];
            }
            else if(type == BattleItemType.WeaponPiece) {
                // Converted to a whole number of pieces.
                obj.GetComponent<WeaponPieceInBattle>().Num = (ulong)valueForEachCoinItem;
                obj.GetComponent<WeaponPieceInBattle>().FlyDestination = _uiPositions[2];
            }
        }
    }

    /// <summary>
    /// Spawns one item with an upward impulse of 15 and sets its value by type. Unlike the fountain
    /// path, it has no null check on the pool object.
    /// </summary>
    public void DoGenerateItemFromMob(Vector3 generatePos, BattleItemType type, int num) {
        GameObject obj = GetBattleItem(type);
        obj.transform.position = generatePos;
        obj.transform.SetParent(battleItemHolder.transform, true);
        obj.GetComponent<Rigidbody2D>().AddForce(Vector2.up * 15, ForceMode2D.Impulse);
        if (type == BattleItemType.CoinChest) {
            obj.GetComponent<CoinChestInBattle>().CoinValue = num;
        } else if(type == BattleItemType.Diamond) {
            obj.GetComponent<DiamondInBattle>().DiamondNum = num;
            obj.GetComponent<DiamondInBattle>().FlyDestination = _uiPositions[1];
        }
    }

    /// <summary>
    /// Runs as a coroutine on this object, so spawning stops if this GameObject is deactivated or
    /// destroyed.
    /// </summary>
    public void GenerateCoinAsFountain(Vector2 generatePos, BattleItemType type, float costForEachCoinItem, int num) {
        StartCoroutine(DoGenerateCoinAsFountain(generatePos, type, costForEachCoinItem, num));
    }

    //generatePos: generate center
    private IEnumerator DoGenerateCoinAsFountain(Vector2 generatePos, BattleItemType type, float costForEachCoinItem, int num) {
        int randomForce = 0;
        GameObject obj = null;

        Vector3 genePos = new Vector3(generatePos.x, generatePos.y, Z.BattleItem);


        // Spawns one coin per frame until num coins exist; a num of 0 or less spawns none. The
        // pooled object must carry CoinInBattle, whatever type is passed.
        while (num > 0) {
            obj = GetBattleItem(type);
            obj.transform.position = genePos;
            obj.transform.SetParent(battleItemHolder.transform, true);
            
            obj.GetComponent<CoinInBattle>().Cost = costForEachCoinItem;
            obj.GetComponent<CoinInBattle>().FlyDestination = _uiPositions[0];

            Vector2 shootDirection = UnityEngine.Random.insideUnitCircle.normalized;
            if (shootDirection.y < 0)
                shootDirection = new Vector2(shootDirection.x, -shootDirection.y);
            randomForce = UnityEngine.Random.Range(400, 700);
            obj.GetComponent<Rigidbody2D>().AddForce(shootDirection * randomForce);
            num--;
            yield return null;
        }
        yield return null;
    }

    //Only works when the game ends
    public void AutoCollectAll() {
        // Items are gathered first because AutoCollect can reparent one (ReStoneInBattle moves
        // under the UI parent), which would disturb iterating the holder's children.
        var list = new List<BaseBattleItem>();
        foreach(Transform child in battleItemHolder.transform) {
            var item = child.gameObject.GetComponent<BaseBattleItem>();
            if(item != null) {
                list.Add(item);
            }
        }
        for(int i=0; i<list.Count; i++) {
            list[i].AutoCollect();
        }
    }

    public void OnEnd() {
        // Saves the chest time left for the next battle, or -1 when the chest cooldown is
        // inactive, for example after the chest has already dropped.
        float curTime = _treasureCD.Active ? _treasureCD.GetTimeLeft() : -1;
        TreasureManager.Instance.SaveTimeForNextBattle(curTime);
    }

    public void RemoveBattleItem(GameObject obj) {
        _obPool.PoolObject(obj);
    }

    /// <summary>
    /// Single-pass weighted pick: item i replaces the result with chance weight[i] / (sum of
    /// weights so far including i). Example with weights {2, 0, 3}: item 0 is always taken, since
    /// Range(0, 2) &gt;= 0. Item 1 never is, since Range(0, 2) is never &gt;= 2. Item 2 is taken
    /// with chance 3/5, when Range(0, 5) &gt;= 2. So the result is 0 with 2/5 and 2 with 3/5.
    /// weights must be at least as long as enumerable. If all weights are zero, Range(0, 0) returns
    /// 0 and the last item wins.
    /// </summary>
    public static T RandomByWeight<T>(T[] enumerable, int[] weights) {
        int weightSum = 0;
        T result = default(T);
        for (int i = 0; i < enumerable.Length; ++i) {
            int weight = weights[i];
            int rand = UnityEngine.Random.Range(0, weightSum + weight);
            if (rand >= weightSum) {// that means choose this one, weight will always >= 0
                result = enumerable[i];
            }
            weightSum += weight;
        }
        return result;
    }
}
