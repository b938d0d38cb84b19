/*
 * Builds the whole game scene in code, in one pass run inside Engine.BuildScene. The pass loads
 * every config from a spreadsheet folder, then creates the camera, the game-long controllers, the
 * battle hierarchy (hero, tower, fairy, mobs and their pools, HUD), the main screens and a
 * separate canvas of boxes. Objects made early are handed down and stored in the fields of later
 * ones. The battle goes into GameController, the WeaponTutor is wired to buttons on the levelup
 * screen and in the weapon box, and the WeaponConfig decides the weapon box rows. Prefabs come
 * from small factory methods built on Engine.NewPrefab and end up in script fields or ObjectPool
 * entries.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using MTUnity.GoogleAPI;
using Spine.Unity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Ui;

/// <summary>
/// Builds what the game's scene and prefabs hold: the controllers, every Config loaded from the
/// spreadsheet folder, the camera, the battle, the screens and the boxes, with the names, tags and
/// fields the scripts use. Art is a blank placeholder. The player and the tests call Build once on a
/// fresh engine (Engine.Reset between games).
/// </summary>
public static class GameScene
{
    /// <summary>Time server address when SERVER_TIME_URL is not set: the local stubs/TimeServer.</summary>
    public const string DefaultServerTimeUrl = "http://127.0.0.1:8765/";

    /// <summary>Mob prefab keys of the level sheet: 0 walker, 1 jumper, 2 underflyer, 3 stealth,
    /// 4 brute (elite), 5 summoner (elite), 6..13 the eight bosses.</summary>
    public static readonly Type[] Bosses = {
        typeof(BossActionBladeMaster), typeof(BossActionColossus), typeof(BossActionInfernal), typeof(BossActionPerishTree),
        typeof(BossActionSkeletonMage), typeof(BossActionSpiderQueen), typeof(BossActionWretchedMage), typeof(BossActionYetiKing) };

    /// <summary>The boss spells' layer (the first user layer); spells spat together do not collide with each other.</summary>
    const int SpellLayer = 8;

    public static void Build(string configFolder)
    {
        // When SERVER_TIME_URL is not set, GetEnvironmentVariable returns null, and the overload
        // below turns that into the default address.
        Build(configFolder, Environment.GetEnvironmentVariable("SERVER_TIME_URL"));
    }

    public static void Build(string configFolder, string serverTimeUrl)
    {
        // Null and empty both fall back, so a variable set to an empty string behaves the same as
        // an unset one.
        if (string.IsNullOrEmpty(serverTimeUrl))
        {
            serverTimeUrl = DefaultServerTimeUrl;
        }
        // The construction runs as a delegate passed to Engine.BuildScene, which captures
        // configFolder and the resolved URL.
        Engine.BuildScene(delegate { BuildAll(configFolder, serverTimeUrl); });
    }

    static void BuildAll(string configFolder, string serverTimeUrl)
    {
        // Configs first: several scripts read them in Awake.
        GameObject configs = Obj("Configs", (Transform)null);
        // One spreadsheet object over the folder is shared by every config's UpdateConfig call.
        MTSpreadsheet doc = new MTSpreadsheet(configFolder);
        // Eleven config types, all added to the single "Configs" object in this order. Each must
        // derive from Config, or the cast in the loop throws InvalidCastException.
        Type[] configTypes = { typeof(GlobalConfig), typeof(LangConfig), typeof(LevelConfig), typeof(HeroConfig), typeof(TowerConfig),
            typeof(FairyConfig), typeof(SkillConfig), typeof(WeaponConfig), typeof(ShopConfig), typeof(StoreConfig), typeof(BattleItemDropConfig) };
        // Each component is added and loaded at once, so a config is already filled before the
        // next type is added.
        foreach (Type t in configTypes)
        {
            ((Config)configs.AddComponent(t)).UpdateConfig(doc);
        }
        LevelConfig levels = configs.GetComponent<LevelConfig>();
        WeaponConfig weapons = configs.GetComponent<WeaponConfig>();
        // One slot per level from 0 to the maximum inclusive. A maximum level of 7 gives 8 slots,
        // hence 8 background prefabs and 8 enemy prefabs.
        int levelSlots = levels.GetMaxLevel() + 1;

        GameObject camObj = Obj("Main Camera", (Transform)null, 0, 0);
        // At z -10 the camera sits in front of the scene objects, which are all created at z 0.
        camObj.transform.position = new Vector3(0, 0, -10);
        camObj.tag = "MainCamera";
        Camera cam = Add<Camera>(camObj);
        // An orthographic size is half the visible height in world units, so the view is about
        // 19.2 units tall.
        cam.orthographicSize = 9.593f;
        Add<Shaker>(camObj);
        FocusTargetFollower follower = Add<FocusTargetFollower>(camObj);
        follower.positionControl = new FocusVec3Control();
        // The follow control is enabled, with its self limit, on the x axis only.
        follower.positionControl.x.enable = true;
        follower.positionControl.x.selfLimit = true;
        // Two speed bands, one with range 1 and speed 0.3 and one with range 6 and speed 0.6.
        follower.speedControls = new FocusSpeedControl[] { new FocusSpeedControl { range = 1, speed = 0.3f }, new FocusSpeedControl { range = 6, speed = 0.6f } };

        // Unity UI buttons receive pointer clicks only when an EventSystem exists in the scene.
        Obj("EventSystem", (Transform)null).AddComponent<EventSystem>();

        // Controllers that live for the whole game.
        GameObject ctl = Obj("Controllers", (Transform)null);
        Add<Tracker>(ctl);
        ServerTime serverTime = Add<ServerTime>(ctl);
        // The address is set before Awake asks for the time, so no run calls the code's own address.
        typeof(ServerTime).GetField("_serverURL", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(serverTime, serverTimeUrl);
        Add<MTAdManager>(ctl);
        Add<MTSoomlaStore>(ctl);
        // After the tracker and the server time, which loading the profile uses.
        GameController game = Add<GameController>(ctl);
        // The hero attack sound list is an empty array rather than null.
        Add<SoundManager>(ctl).heroAttack = new AudioClip[0];
        ParticleHelper particles = Add<ParticleHelper>(ctl);
        particles.effectClick = Effect("EffectClick");
        // The ice effect gets a ParticleScaler and an "Ice" sprite child on top of what Effect
        // builds.
        particles.effectIce = Effect("EffectIce", 100);
        Add<ParticleScaler>(particles.effectIce);
        Sprite("Ice", particles.effectIce);
        particles.effectIceBomb = Effect("EffectIceBomb");
        Add<TreasureManager>(ctl);
        ResurrectionManager resurrection = Add<ResurrectionManager>(ctl);
        resurrection.generateTime = Sec(10, 20);
        // Builds one prefab per level slot, named Background0, Background1 and so on, with the
        // level index as the suffix.
        Add<Backgrounds>(ctl).backgroundPrefabs = Array(levelSlots, i => Background(i));
        Add<MoveInputControl>(ctl);
        WeaponTutor weaponTutor = Add<WeaponTutor>(ctl);
        // A plain "Background" scene object at the origin, separate from the per-level prefabs.
        Obj("Background", (Transform)null, 0, 0);

        // BuildBattle also stores the battle in game.battle, so later steps and the GameController
        // can reach it.
        BattleController battle = BuildBattle(game);
        // The camera follows the hero in battle (BattleController enables the follower).
        follower.target = battle.player.gameObject;

        // The screens.
        GameObject canvas = Canvas("Canvas", null, 0);
        // The three main screens are stored in the GameController's fields. Only the enter
        // screen's Panel call omits the false argument.
        game.enterUI = BuildEnter(canvas, levelSlots);
        game.multiFuncUI = BuildMultiFunc(canvas);
        game.levelupUI = BuildLevelup(canvas, weaponTutor);
        BuildTopBar(canvas);
        GameObject maskObj = Panel("UIGuideMask", canvas, false);
        game.guideMask = Add<UIGuideMask>(maskObj);
        // The guide mask image is 100 by 100, centred on its panel.
        game.guideMask.mask = Img("Mask", maskObj, 0, 0, 100, 100).gameObject;
        GameObject fingerObj = Panel("UIGuideFinger", canvas, false);
        game.guideFinger = Add<UIGuideFinger>(fingerObj);
        game.guideFinger.clickAnimPrefab = Engine.NewPrefab("ClickAnim");

        // The boxes come last, on their own canvas. They need the battle (for the pause box), the
        // weapon config (for the weapon rows) and the tutor (for its buy-button target).
        BuildBoxes(battle, weapons, weaponTutor);
    }

    /// <summary>
    /// A per-level background prefab: a BackgroundMover with ratio 0.5 and a single "Sprite" child.
    /// </summary>
    static GameObject Background(int level)
    {
        GameObject bg = Engine.NewPrefab("Background" + level);
        Add<BackgroundMover>(bg).ratio = 0.5f;
        Sprite("Sprite", bg);
        return bg;
    }

    #region Battle

    /// <summary>
    /// Builds the battle under one root and wires every part into BattleController's fields. It
    /// returns the controller so the camera and the boxes can use it.
    /// </summary>
    static BattleController BuildBattle(GameController game)
    {
        GameObject root = Obj("Battle", (Transform)null);
        // The root is deactivated before anything is added. Unity calls Awake on components of an
        // inactive object only once it becomes active, so none of the battle scripts wake during
        // this build.
        root.SetActive(false);
        BattleController battle = Add<BattleController>(root);
        game.battle = battle;
        ObjectPool textPool = Add<ObjectPool>(root);
        battle.combatTextPrefab = CombatTextPrefab();
        // The combat text pool is pre-filled with 10 instances of the same prefab that the battle
        // keeps.
        textPool.entries = new ObjectPool.ObjectPoolEntry[] { new ObjectPool.ObjectPoolEntry { prefab = battle.combatTextPrefab, count = 10 } };

        GameObject ground = Obj("Ground", root, 0, -6);
        // The 60 by 2 ground is centred at y -6, so its top surface is at y -5. That is where the
        // hero's feet and the tower's base are placed.
        ground.tag = "FricGround";
        Add<BoxCollider2D>(ground).size = new Vector2(60, 2);
        battle.ground = ground;
        battle.mobHolder = Obj("MobHolder", root);

        battle.tower = BuildTower(root);
        battle.player = BuildHero(root);
        // The fairy sits at (-1.5, -0.5) beside the tower. It gets its own missile prefab and a
        // Spine animation on an "Anim" child.
        GameObject fairyObj = Obj("Fairy", root, -1.5f, -0.5f);
        battle.playerFairy = Add<Fairy>(fairyObj);
        battle.playerFairy.missilePrefab = Missile("FairyMissile");
        Add<SkeletonAnimation>(Obj("Anim", fairyObj));

        GameObject boss = Obj("FinalBoss", root, 0, 2);
        battle.finalBoss = Add<ShowFinalBoss>(boss);
        // Unlike the hero, tower and fairy, the final boss carries its SkeletonAnimation on its
        // own object, not on an "Anim" child.
        battle.finalBoss.anim = Add<SkeletonAnimation>(boss);

        // Battle HUD.
        GameObject hud = Canvas("BattleCanvas", root, 1);
        battle.canvas = hud.GetComponent<Canvas>();
        GameObject basics = Panel("BattleUI", hud);
        battle.battleUI = Add<UIBattleBasics>(basics);
        // HUD positions and sizes are in canvas units; the game buttons panel below covers a full
        // 1080 by 1920 frame.
        battle.battleUI.stagePanel = Rect("StagePanel", basics, 0, 300, 600, 100);
        Label("StageText", battle.battleUI.stagePanel, 0, 0);
        battle.battleUI.wavePanel = Rect("WavePanel", basics, 0, 820, 300, 80);
        Label("CurrentWave", battle.battleUI.wavePanel, -60, 0);
        Label("MaxWave", battle.battleUI.wavePanel, 60, 0);
        battle.gameButtons = Rect("GameButtons", basics, 0, 0, 1080, 1920);
        // The pause button sits in the top right corner and calls OnPauseClicked on the
        // UIBattleBasics.
        Btn("PauseButton", battle.gameButtons, 460, 860, battle.battleUI, "OnPauseClicked", "||", 120, 120);
        // These three labels are created on the HUD but not stored in any field here.
        Label("WaveText", hud, 0, 600);
        Label("tcdText", hud, -300, 700);
        Label("rcdText", hud, -300, 650);
        battle.skillManager = BuildSkillManager(hud, battle.player);
        BuildItemGenerator(root, hud);
        battle.endUI = BuildEnd(hud, battle);

        // The mobs are built after the HUD and the end screen, under the same inactive root.
        BuildMobs(root, battle);
        GameObject tutorObj = Obj("BattleTutor", root);
        BattleTutor tutor = Add<BattleTutor>(tutorObj);
        // The tutor dummy uses DummyWalk instead of the Walk that regular mobs use.
        tutor.dummyMobPrefab = Mob("TutorDummy", MobClassType.Mob, typeof(DummyWalk));
        // The walk value 6.6 matches the level sheet figure worked out in Mob's drag comment.
        tutor.dummyMobInfo = new MobBasicInfo(20, 0, 1, 6.6f, 0);
        // Because Mob looks for an existing Attack before adding one, the attack power and cast
        // bar go to whatever GetComponent<Attack> finds on this prefab.
        tutor.summonMobPrefab = Mob("TutorSummoned", MobClassType.Mob, typeof(Walk), typeof(TutorAttack));
        // It drops by the tower from above the screen and casts from the start: a cast outlasting its fall (about 1.7 s)
        // ends after the box that pauses the game at 1.5 s, and after it has landed.
        tutor.summonMobPrefab.GetComponent<TutorAttack>().castTime = 3;
        tutor.summonMobInfo = new MobBasicInfo(20, 0, 1, 6.6f, 0);
        // Both tutor visuals are bare prefabs: the click animation gets only a sprite, and the
        // arrow gets only its script.
        tutor.clickAnimPrefab = Engine.NewPrefab("TutorClick");
        Sprite("Sprite", tutor.clickAnimPrefab);
        tutor.arrowPrefab = Engine.NewPrefab("TutorArrow");
        Add<TutorArrow>(tutor.arrowPrefab);
        return battle;
    }

    static GameObject CombatTextPrefab()
    {
        // A 200 by 60 UI prefab with the Text on the prefab itself. It is the one prefab both the
        // battle field and the pool entry above point to.
        GameObject p = UiPrefab("CombatText", 200, 60);
        CombatText ct = Add<CombatText>(p);
        ct.text = Add<Text>(p);
        // With raycastTarget off, floating combat text does not catch clicks meant for the buttons
        // underneath.
        ct.text.raycastTarget = false;
        return p;
    }

    /// <summary>
    /// Every call makes a fresh explosion prefab named after the missile, such as
    /// "TowerMissileExplosion" or "FairyMissileExplosion".
    /// </summary>
    static GameObject Missile(string name)
    {
        GameObject m = Engine.NewPrefab(name);
        TowerMissile tm = Add<TowerMissile>(m);
        tm.explosionPrefab = Effect(name + "Explosion");
        Sprite("Sprite", m);
        return m;
    }

    static Tower BuildTower(GameObject root)
    {
        // The 2 by 4 trigger is centred at y -3, so it spans y -5 to -1 and stands on the ground's
        // top surface.
        GameObject t = Obj("Tower", root, 0, -3);
        BoxCollider2D col = Add<BoxCollider2D>(t);
        col.size = new Vector2(2, 4);
        col.isTrigger = true;
        HP hp = Add<HP>(t);
        // The HP bar floats 2.5 above the tower's centre, just above the collider's top at 2. The
        // diamond bone and the glowing ball sit at 2.
        hp.bar = Bar("TowerHPBar", t, 0, 2.5f);
        Tower tower = Add<Tower>(t);
        tower.diamondBone = Obj("DiamondBone", t, 0, 2);
        tower.missilePrefab = Missile("TowerMissile");
        tower.anim = Add<SkeletonAnimation>(Obj("Anim", t));
        tower.glowingBall = Sprite("GlowingBall", t, 0, 2);
        return tower;
    }

    /// <summary>
    /// With a parent, the bar is a child placed at (x, y). With a null parent it becomes a
    /// standalone prefab and x and y are not used.
    /// </summary>
    static ProgressBar Bar(string name, GameObject parent, float x, float y)
    {
        GameObject b = parent != null ? Obj(name, parent, x, y) : Engine.NewPrefab(name);
        ProgressBar bar = Add<ProgressBar>(b);
        // The ProgressBar holds the transform of its "Bar" sprite child, not the sprite component.
        bar.bar = Sprite("Bar", b).transform;
        return bar;
    }

    static Hero BuildHero(GameObject root)
    {
        // The hero's origin is at its feet, as the game's pickup distances (coins 0.9, chests 0.5) expect.
        GameObject h = Obj("Hero", root, 0, -5);
        h.tag = "Hero";
        Rigidbody2D rb = Add<Rigidbody2D>(h);
        // With zero gravity the hero never falls. Drag 8 brings pushes such as the bounce-back
        // speed to a quick stop.
        rb.gravityScale = 0;
        rb.drag = 8;
        BoxCollider2D heroCollider = Add<BoxCollider2D>(h);
        heroCollider.size = new Vector2(1, 2);
        // The 1 by 2 collider is offset up by 1, so it spans from the feet at the origin to 2
        // units above them.
        heroCollider.offset = new Vector2(0, 1);
        Add<BuffManager>(h);
        GameObject animObj = Obj("Anim", h);
        SkeletonAnimation anim = Add<SkeletonAnimation>(animObj);
        ComboAnimator combo = Add<ComboAnimator>(animObj);
        // Three combo steps; only the third shakes the camera, for 0.2 s, with a larger x than y
        // intensity.
        combo.actionSerial = new ComboAction[] {
            new ComboAction { name = "Attack1" }, new ComboAction { name = "Attack2" },
            new ComboAction { name = "Attack3", shakeDuration = 0.2f, shakeIntensity = new Vector2(0.1f, 0.05f) } };
        Add<HeroWeaponSkin>(animObj);

        Hero hero = Add<Hero>(h);
        hero.anim = anim;
        // The attack end point is 2.5 units in front of the hero at its origin height.
        hero.attackEnd = Obj("AttackEnd", h, 2.5f, 0);
        hero.speed = 12;
        hero.bounceBackSpeed = 4;
        hero.operateIntervalLimit = Cd(0.25f);
        BombSkill bomb = Add<BombSkill>(h);
        // The bomb and violent skills get empty effect arrays rather than null.
        bomb.effects = new GameObject[0];
        bomb.explosionPrefab = Effect("BombExplosion");
        bomb.skillCd = Cd(10);
        ViolentSkill violent = Add<ViolentSkill>(h);
        violent.effects = new GameObject[0];
        violent.attackTimes = 1.5f;
        violent.speedTimes = 1.5f;
        violent.scaleTimes = 1.5f;
        violent.skillCd = Cd(10);
        // FreezeSkill keeps its component defaults; no fields are set here.
        Add<FreezeSkill>(h);
        BlackHoleSkill hole = Add<BlackHoleSkill>(h);
        hole.holePrefab = Effect("BlackHole", 100);
        hole.skillCd = Cd(3);

        // The nature power prefab is a 4 by 3 trigger area. It is stored on the hero and also
        // placed in a pool on the hero with one instance.
        GameObject np = Engine.NewPrefab("NaturePower");
        BoxCollider2D npCol = Add<BoxCollider2D>(np);
        npCol.size = new Vector2(4, 3);
        npCol.isTrigger = true;
        NaturePower power = Add<NaturePower>(np);
        power.damageRate = 1;
        power.speedSection = Sec(8, 12);
        power.skillCd = Cd(5);
        hero.naturePowerPerfab = np;
        Add<ObjectPool>(h).entries = new ObjectPool.ObjectPoolEntry[] { new ObjectPool.ObjectPoolEntry { prefab = np, count = 1 } };
        return hero;
    }

    static UISkillManager BuildSkillManager(GameObject hud, Hero hero)
    {
        // The skill bar spans the 1080 width, 800 units below the HUD centre.
        GameObject panel = Rect("UISkillManager", hud, 0, -800, 1080, 200);
        UISkillManager sm = Add<UISkillManager>(panel);
        sm.hero = hero;
        sm.heroBasePanelIndex = 0;
        sm.skillBasePanel = new Transform[4];
        for (int i = 0; i < 4; i++)
        {
            // Four 200-unit slots spaced 240 apart, at x -360, -120, 120 and 360.
            sm.skillBasePanel[i] = Rect("SkillSlot" + i, panel, -360 + i * 240, 0, 200, 200).transform;
        }
        // Both arrays get one entry per HeroSkillType value. Count works as the size because the
        // loop casts 0 to Count-1 back to the enum.
        sm.SkillButtonPrefabs = new GameObject[(int)HeroSkillType.Count];
        sm.heroSkillShades = new GameObject[(int)HeroSkillType.Count];
        for (int i = 0; i < (int)HeroSkillType.Count; i++)
        {
            // Prefab names come from the enum member name, for example "Skill" + name + "Button".
            GameObject b = UiPrefab("Skill" + (HeroSkillType)i + "Button", 200, 200);
            b.AddComponent<Image>();
            b.AddComponent<Button>();
            sm.SkillButtonPrefabs[i] = b;
            // Every shade is parented to slot 0, the slot chosen by heroBasePanelIndex.
            sm.heroSkillShades[i] = Img("HeroSkillShade" + i, sm.skillBasePanel[0].gameObject, 0, 0, 200, 200).gameObject;
        }
        // Three 40 by 20 lights at x -420, -360 and -300, 110 units above the bar's centre.
        sm.heroSkillSignalLights = Array(3, i => Img("HeroSkillLight" + i, panel, -420 + i * 60, 110, 40, 20).gameObject);
        sm.heroCooldown = Img("HeroCooldown", sm.skillBasePanel[0].gameObject, 0, 0, 200, 200);
        sm.heroSkillLock = Img("HeroSkillLock", sm.skillBasePanel[0].gameObject, 0, 0, 200, 200).gameObject;
        return sm;
    }

    static void BuildItemGenerator(GameObject root, GameObject hud)
    {
        GameObject g = Obj("BattleItemGenerator", root);
        BattleItemGenerator gen = Add<BattleItemGenerator>(g);
        gen.battleItemHolder = Obj("BattleItemHolder", root);
        GameObject uiHolder = Rect("UIBattleItemHolder", hud, 0, 0, 1080, 1920);
        uiHolder.tag = "UIBattleItemHolder";
        gen.UIBattleItemHolder = uiHolder;
        string[] counters = { "CoinCounter", "DiamondCounter", "PieceCounter", "StoneCounter" };
        // Beside the holder, not in it: each battle's Reset clears the holder's children.
        gen.UIBattleItems = Array(counters.Length, i => Img(counters[i], hud, -460, 880 - i * 90, 60, 60).gameObject);

        // Three parallel arrays read by the same index. They must keep the same length and order,
        // or prefabs get the wrong name or pool size.
        Type[] kinds = { typeof(CoinInBattle), typeof(DiamondInBattle), typeof(WeaponPieceInBattle), typeof(ReStoneInBattle), typeof(CoinChestInBattle), typeof(TreasureInBattle) };
        string[] names = { "Coin", "Diamond", "WeaponPiece", "ResurrectionStone", "CoinChest", "TreasureChest" };
        // The pool sizes are 30 coins, 5 diamonds, 10 weapon pieces, 1 stone, 2 coin chests and 1
        // treasure chest.
        int[] counts = { 30, 5, 10, 1, 2, 1 };
        ObjectPool pool = Add<ObjectPool>(g);
        pool.entries = new ObjectPool.ObjectPoolEntry[kinds.Length];
        for (int i = 0; i < kinds.Length; i++)
        {
            GameObject p = Item(names[i], kinds[i]);
            // Index 3 is ReStoneInBattle, the only prefab that is tagged. Reordering the arrays
            // would move the tag to another item.
            if (i == 3)
            {
                p.tag = "ResurrectionStone";
            }
            pool.entries[i] = new ObjectPool.ObjectPoolEntry { prefab = p, count = counts[i] };
        }
        // One skill pickup per HeroSkillType, each with its type set. These are kept in an array,
        // not in the pool.
        gen.skillItemPrefabs = Array((int)HeroSkillType.Count, i =>
        {
            GameObject p = Item("Skill" + (HeroSkillType)i, typeof(SkillInBattle));
            p.GetComponent<SkillInBattle>().type = (HeroSkillType)i;
            return p;
        });
    }

    static GameObject Item(string name, Type kind)
    {
        GameObject p = Engine.NewPrefab(name);
        Rigidbody2D rb = Add<Rigidbody2D>(p);
        // Items fall at double gravity and are slowed by drag 3, so dropped loot settles quickly.
        rb.mass = 2;
        rb.drag = 3;
        rb.gravityScale = 2;
        Add<BoxCollider2D>(p).size = new Vector2(0.5f, 0.5f);
        // A chest shows its open and closed sprites as its first two children.
        Sprite("Open", p).SetActive(false);
        Sprite("Closed", p);
        // The item's own script is added last, after its body, collider and both sprite children.
        p.AddComponent(kind);
        return p;
    }

    static UIEnd BuildEnd(GameObject hud, BattleController battle)
    {
        GameObject e = Panel("UIEnd", hud, false);
        UIEnd end = Add<UIEnd>(e);
        end.titleText = Label("Title", e, 0, 500);
        end.coinText = Label("Coins", e, 0, 300);
        end.diamondText = Label("Diamonds", e, 0, 220);
        end.weaponPieceText = Label("WeaponPieces", e, 0, 140);
        end.chestImage = Img("Chest", e, 0, 0, 150, 150);
        end.playButton = Btn("NextButton", e, 200, -400, end, "OnPlayClicked", "common.next");
        end.shareButton = Btn("ShareButton", e, -200, -400, end, "OnShareClicked", "common.share");
        // The replay button targets the BattleController's PrepareRunGame directly, unlike the
        // other end-screen buttons, which target the UIEnd.
        end.replayButton = Btn("ReplayButton", e, 200, -600, battle, "PrepareRunGame", "common.replay");
        Btn("ExitButton", e, -200, -600, end, "OnExitClicked", "common.exit");
        return end;
    }

    #endregion

    #region Mobs

    static void BuildMobs(GameObject root, BattleController battle)
    {
        GameObject g = Obj("MobWaveGenerator", root);
        MobWaveGenerator gen = Add<MobWaveGenerator>(g);
        gen.mobPool = Add<MobPool>(g);
        gen.spawns = new MobSpawns();
        // Two spawn points on each side, at x ±9 and ±10, one unit above the ground's top.
        gen.spawns.leftGenePoints = new GameObject[] { Obj("LeftSpawn0", g, -9, -4), Obj("LeftSpawn1", g, -10, -4) };
        gen.spawns.rightGenePoints = new GameObject[] { Obj("RightSpawn0", g, 9, -4), Obj("RightSpawn1", g, 10, -4) };
        gen.hpBarPrefabs = new HPBarPrefabs();
        // Passing a null parent makes the three HP bars standalone prefabs instead of children of
        // the generator.
        gen.hpBarPrefabs.normal = Bar("MobHPBar", null, 0, 0).gameObject;
        gen.hpBarPrefabs.elite = Bar("EliteHPBar", null, 0, 0).gameObject;
        gen.hpBarPrefabs.boss = Bar("BossHPBar", null, 0, 0).gameObject;

        // The insertion order is the pool index used by the level sheet. The six regular kinds
        // fill 0 to 5 and the bosses follow from 6.
        List<GameObject> mobs = new List<GameObject>();
        mobs.Add(Mob("Walker", MobClassType.Mob, typeof(Walk)));
        GameObject jumper = Mob("Jumper", MobClassType.Mob, typeof(Walk), typeof(Jump));
        Jump jump = jumper.GetComponent<Jump>();
        jump.jumpInterval = Sec(2, 4);
        // The jump angle range 60 to 80 is set through Sec like the interval.
        jump.jumpForce = 15;
        jump.jumpAngle = Sec(60, 80);
        mobs.Add(jumper);
        GameObject flyer = Mob("UnderFlyer", MobClassType.Mob, typeof(UnderFly));
        // The flyer ignores gravity, so only UnderFly's force moves it vertically.
        flyer.GetComponent<Rigidbody2D>().gravityScale = 0;
        flyer.GetComponent<UnderFly>().underflyForce = 7.2f;
        mobs.Add(flyer);
        GameObject stealth = Mob("Stealth", MobClassType.Mob, typeof(Walk), typeof(Stealth));
        stealth.GetComponent<Stealth>().hidePercentage = 0.2f;
        mobs.Add(stealth);
        mobs.Add(Mob("Brute", MobClassType.Elite, typeof(Walk)));
        GameObject summoner = Mob("Summoner", MobClassType.Elite, typeof(Walk), typeof(SummonMobsByKey));
        SummonMobsByKey summon = summoner.GetComponent<SummonMobsByKey>();
        summon.interval = Sec(5, 8);
        summon.summonNum = 3;
        // Key 0 is the Walker's pool index, so the summoner calls up three walkers at 0.8 scale.
        summon.mobKeys = new List<SummonMobKeyInfo> { new SummonMobKeyInfo { key = 0, size = 0.8f, info = new MobBasicInfo(20, 0, 1, 6.6f, 0) } };
        mobs.Add(summoner);
        for (int i = 0; i < Bosses.Length; i++)
        {
            // Bosses[i] ends up at pool index 6 + i; BladeMaster is 6 and YetiKing is 13.
            mobs.Add(Boss(Bosses[i]));
        }
        gen.mobPool.prefabs = mobs.ToArray();
        // IgnoreLayerCollision is a global Physics2D setting. It affects everything on layer 8,
        // not just these prefabs.
        Physics2D.IgnoreLayerCollision(SpellLayer, SpellLayer);
    }

    static GameObject Mob(string name, MobClassType cls, params Type[] actions)
    {
        GameObject m = Engine.NewPrefab(name);
        m.tag = "Mob";
        Rigidbody2D rb = Add<Rigidbody2D>(m);
        // Drag damps every step, so a walk force of 6.6 (the level sheet's) settles at 6.6 / 3, about 2 units a second; a jump
        // of 15 rises about 1.3 and a push of 20 carries about 6; gravity is raised so that falls reach about 13 units a second.
        rb.drag = 3;
        rb.gravityScale = 4;
        // The size is picked by class: 2 for a boss, 1.4 for an elite, 1 otherwise. The box
        // collider is square.
        float size = cls == MobClassType.Boss ? 2 : cls == MobClassType.Elite ? 1.4f : 1;
        Add<BoxCollider2D>(m).size = new Vector2(size, size);
        Add<HP>(m);
        Add<BuffManager>(m);
        Creature c = Add<Creature>(m);
        c.classType = cls;
        c.anim = Add<SkeletonAnimation>(Obj("Anim", m));
        // The action components are added after Creature, HP and BuffManager, in the order they
        // were passed.
        foreach (Type t in actions)
        {
            m.AddComponent(t);
        }
        // A kind with an attack of its own (the tutorial's) keeps it instead of the plain one.
        Attack attack = m.GetComponent<Attack>();
        if (attack == null)
        {
            attack = Add<Attack>(m);
        }
        // Attack power follows the same class split: 20 for a boss, 15 for an elite, 10 for a
        // regular mob.
        attack.attackPower = cls == MobClassType.Boss ? 20 : cls == MobClassType.Elite ? 15 : 10;
        // The cast bar sits one collider size above the origin, for example 1.4 for an elite.
        attack.castBar = Bar("CastBar", m, 0, size);
        Add<OnHit>(m);
        return m;
    }

    static GameObject Boss(Type action)
    {
        // The name is the type name without its prefix, so BossActionYetiKing becomes "YetiKing"
        // and its explosion "YetiKingExplosion".
        string name = action.Name.Replace("BossAction", "");
        GameObject m = Mob(name, MobClassType.Boss, typeof(Walk));
        // The cast needs every Bosses entry to derive from BossAction.
        BossAction boss = (BossAction)m.AddComponent(action);
        boss.spellInterval = Sec(6, 9);
        GameObject explosion = Effect(name + "Explosion");
        // Exactly one branch matches each of the eight Bosses types; a boss added to the array
        // without a branch keeps only the spell interval.
        if (boss is BossActionBladeMaster)
        {
            BossActionBladeMaster b = (BossActionBladeMaster)boss;
            b.explodePrefab = explosion;
            b.strikeRangeX = 3;
            b.bounceSpeed = 8;
            b.slowRate = 0.5f;
            b.slowDuration = 2;
        }
        else if (boss is BossActionColossus)
        {
            BossActionColossus b = (BossActionColossus)boss;
            b.punchRangeX = 3;
            b.bounceSpeed = 8;
            b.mobDamage = Sec(10, 20);
            b.punchEffect = explosion;
        }
        else if (boss is BossActionInfernal)
        {
            BossActionInfernal b = (BossActionInfernal)boss;
            b.ballPrefab = Spell("InfernalBall", typeof(SpellInfernalBall), explosion);
            // The Infernal ball gets an extra "Particles" child with its own ParticleScaler.
            Add<ParticleScaler>(Obj("Particles", b.ballPrefab));
            b.bounceSpeed = 8;
            b.stunTime = 1;
            b.strikeRadiusX = 2;
        }
        else if (boss is BossActionPerishTree)
        {
            BossActionPerishTree b = (BossActionPerishTree)boss;
            // The perish field has no explosion, and its collider is made a trigger. Fields appear
            // at x -3, 0 and 3.
            b.perishFieldPrefab = Spell("PerishField", typeof(SpellPerishField), null);
            b.perishFieldPrefab.GetComponent<Collider2D>().isTrigger = true;
            b.fieldDuration = 3;
            b.positions = new float[] { -3, 0, 3 };
        }
        else if (boss is BossActionSkeletonMage)
        {
            BossActionSkeletonMage b = (BossActionSkeletonMage)boss;
            b.ballPrefab = Spell("SkeletonMageBall", typeof(SpellSkeletonMageBall), explosion);
            // Placed above the screen with no motion of their own, the balls fall on the stage and bounce there.
            b.ballPrefab.GetComponent<Rigidbody2D>().gravityScale = 1;
            b.ballLifeTime = 4;
            b.ballBounceSpeed = 8;
        }
        else if (boss is BossActionSpiderQueen)
        {
            BossActionSpiderQueen b = (BossActionSpiderQueen)boss;
            b.ballPrefab = Spell("SpiderBall", typeof(SpellSpiderBall), explosion);
            // The balls live until they hit something, so they arc down under gravity; they are spat from well
            // above her, so that even the one spat backwards clears her body.
            b.ballPrefab.GetComponent<Rigidbody2D>().gravityScale = 1;
            // The spit point is a child 3 units above the queen's origin.
            b.spitPosition = Obj("SpitPosition", m, 0, 3).transform;
            b.ballAmount = 3;
            // In radians, as the script reads it: 30 degrees up.
            b.spitAngle = Mathf.PI / 6;
            b.spitSpeed = 8;
        }
        else if (boss is BossActionWretchedMage)
        {
            BossActionWretchedMage b = (BossActionWretchedMage)boss;
            b.ballPrefab = Spell("WretchedMageBall", typeof(SpellWretchedMageBall), explosion);
            b.ballPrefab.GetComponent<Rigidbody2D>().gravityScale = 1;
            b.ballAmount = 2;
            b.ballLifeTime = 4;
            b.ballFreezeTime = 1.5f;
        }
        else if (boss is BossActionYetiKing)
        {
            BossActionYetiKing b = (BossActionYetiKing)boss;
            b.punchRangeX = 3;
            b.bounceSpeed = 8;
            b.freezeTime = 1.5f;
            b.jumpHeightX = 2;
            b.hoverTime = 0.5f;
        }
        return m;
    }

    /// <summary>A boss spell: a body with a collider, its script and, where it has one, its explosion.</summary>
    static GameObject Spell(string name, Type script, GameObject explosion)
    {
        // Spells start weightless; the mage and spider bosses raise the gravity scale to 1 after
        // this returns.
        GameObject p = Engine.NewPrefab(name);
        // Putting every spell on layer 8 is what makes the global ignore rule in BuildMobs apply
        // to them.
        p.layer = SpellLayer;
        Rigidbody2D rb = Add<Rigidbody2D>(p);
        rb.gravityScale = 0;
        Add<BoxCollider2D>(p).size = new Vector2(0.6f, 0.6f);
        Sprite("Sprite", p);
        Component s = p.AddComponent(script);
        // GetField(string) finds only public fields. A script without a public explosionPrefab
        // field is left as it is, and a null explosion is stored as null.
        FieldInfo f = script.GetField("explosionPrefab");
        if (f != null)
        {
            f.SetValue(s, explosion);
        }
        return p;
    }

    #endregion

    #region Screens

    static UIEnter BuildEnter(GameObject canvas, int levelSlots)
    {
        GameObject e = Panel("UIEnter", canvas);
        UIEnter enter = Add<UIEnter>(e);
        enter.bgHolder = Rect("BgHolder", e, 0, 0, 1080, 1920);
        enter.enemiesHolder = Rect("EnemiesHolder", e, 0, 200, 800, 600);
        // One Spine enemy preview prefab per level slot, named Enemies0, Enemies1 and so on.
        enter.enemyPrefabs = Array(levelSlots, i =>
        {
            GameObject p = Engine.NewPrefab("Enemies" + i);
            Add<SkeletonAnimation>(p);
            return p;
        });
        enter.gateName = Label("GateName", e, 0, 600);
        // Button handlers are given as method-name strings, so they must match the UIEnter method
        // names exactly.
        Btn("PrevButton", e, -400, 0, enter, "OnPreGateButtonCliked", "<", 120, 200);
        Btn("NextButton", e, 400, 0, enter, "OnNextGateButtonCliked", ">", 120, 200);
        // The play, heart and lock buttons are the same size at the same spot; the UIEnter holds
        // all three so it can choose which to show.
        enter.playButton = Btn("PlayButton", e, 0, -500, enter, "OnPlayButtonCliked", "common.play", 400, 160).gameObject;
        enter.heartButton = Btn("HeartButton", e, 0, -500, enter, "OnHeartButtonCliked", "common.hearts", 400, 160).gameObject;
        enter.lockButton = Btn("LockButton", e, 0, -500, enter, "OnLockedButtonClicked", "common.locked", 400, 160).gameObject;
        Btn("SettingButton", e, 420, -800, enter, "OnSettingButtonCliked", "common.menu", 160, 160);
        return enter;
    }

    static UIMultiFunc BuildMultiFunc(GameObject canvas)
    {
        GameObject m = Panel("UIMultiFunc", canvas, false);
        UIMultiFunc multi = Add<UIMultiFunc>(m);
        multi.bgRect = (RectTransform)Img("Bg", m, 0, 0, 1080, 1920).transform;
        Btn("UpgradeButton", m, 0, 300, multi, "OnUpgradeClicked", "common.upgrade", 400, 140);
        multi.playButton = Btn("PlayButton", m, 0, -500, multi, "OnPlayClicked", "common.play", 400, 160).gameObject;
        multi.heartButton = Btn("HeartButton", m, 0, -500, multi, "OnHeartClicked", "common.hearts", 400, 160).gameObject;
        // On this screen the lock is a plain image with a label, not a button.
        multi.lockButton = Img("LockButton", m, 0, -500, 400, 160).gameObject;
        Label("Text", multi.lockButton, 0, 0, "common.locked");
        Btn("ExitButton", m, -420, -800, multi, "OnExitClicked", "common.map", 160, 160);
        // This button gets no label; its two texts are created separately and belong to the
        // free-coins binding.
        Button coins = Btn("FreeCoinsButton", m, 0, 100, multi, "OnGetCoinsClicked", null, 400, 140);
        UIBindingFreeCoins free = Add<UIBindingFreeCoins>(coins.gameObject);
        free.waitingText = Label("Waiting", coins.gameObject, 0, 30, "common.wait.freeCoins");
        free.countdownText = Label("Countdown", coins.gameObject, 0, -30);
        // The daily button gets no target. Its click reaches the binding's OnButtonClicked through
        // the PersistentCall below.
        Button daily = Btn("DailyDiamondButton", m, 0, -100, null, null, null, 400, 140);
        UIBindingDailyDiamond dd = Add<UIBindingDailyDiamond>(daily.gameObject);
        dd.titleText = Label("Title", daily.gameObject, 0, 30);
        dd.desText = Label("Desc", daily.gameObject, 0, -30);
        PersistentCall call = Add<PersistentCall>(daily.gameObject);
        call.target = dd;
        call.method = "OnButtonClicked";
        Btn("ShareButton", m, -300, -300, multi, "OnShareClicked", "common.share");
        Btn("RateButton", m, 0, -300, multi, "OnRateClicked", "common.rate");
        Btn("OptionsButton", m, 300, -300, multi, "OnOptionsClicked", "common.options");
        return multi;
    }

    static UILevelup BuildLevelup(GameObject canvas, WeaponTutor weaponTutor)
    {
        GameObject l = Panel("UILevelup", canvas, false);
        UILevelup up = Add<UILevelup>(l);
        GameObject heroObj = Rect("Hero", l, 0, 550, 300, 300);
        up.hero = Add<SkeletonAnimation>(heroObj);
        // The preview hero's combo has two steps, with no shake.
        Add<ComboAnimator>(heroObj).actionSerial = new ComboAction[] { new ComboAction { name = "Attack1" }, new ComboAction { name = "Attack2" } };
        Add<HeroWeaponSkin>(heroObj);
        Add<Image>(heroObj);
        Add<Button>(heroObj);
        // The preview hero is made clickable with an Image, a Button and a PersistentCall to
        // OnHeroClicked.
        PersistentCall heroCall = Add<PersistentCall>(heroObj);
        heroCall.target = up;
        heroCall.method = "OnHeroClicked";

        GameObject scroll = Rect("Scroll", l, 0, -50, 1080, 1100);
        ScrollRect sr = Add<ScrollRect>(scroll);
        GameObject content = Rect("Content", scroll, 0, 0, 1080, 1100);
        // The content starts the same size as the scroll view and scrolls only vertically.
        sr.content = (RectTransform)content.transform;
        sr.vertical = true;

        AllyType[] allies = { AllyType.Hero, AllyType.Tower, AllyType.Fairy };
        for (int i = 0; i < allies.Length; i++)
        {
            // The ally rows fill the left column at y 450, 290 and 130, 160 units apart.
            GameObject a = Rect(allies[i] + "Levelup", content, -270, 450 - i * 160, 520, 150);
            UIAllyBasics basics = Add<UIAllyBasics>(a);
            basics.type = allies[i];
            basics.allyName = Label("Name", a, -150, 40);
            basics.levelText = Label("Level", a, -150, 0);
            basics.currentDamageText = Label("BaseDamage", a, -150, -40);
            UIAllyLevelup ally = Add<UIAllyLevelup>(a);
            ally.type = allies[i];
            ally.levelText = Label("LevelText", a, 0, 40);
            ally.currentDamageText = Label("Damage", a, 0, 0);
            ally.damagePromoteText = Label("DamagePromote", a, 0, -40);
            ally.attackIconButtom = Img("AttackIcon", a, 100, -40, 40, 40).gameObject;
            ally.levelupButton = Btn("LevelupButton", a, 180, 0, ally, "OnLevelupClick", null, 160, 120);
            ally.costText = Label("Cost", ally.levelupButton.gameObject, 0, 0);
        }
        for (int i = 0; i < (int)HeroSkillType.Count; i++)
        {
            HeroSkillType type = (HeroSkillType)i;
            // The skill rows fill the right column from y 450 downward, one per HeroSkillType,
            // with the same 160 spacing.
            GameObject s = Rect(type + "Levelup", content, 270, 450 - i * 160, 520, 150);
            UISkillLevelup skill = Add<UISkillLevelup>(s);
            skill.type = type;
            skill.skillNameText = Label("Name", s, -100, 45);
            skill.skillDescriptionText = Label("Description", s, -100, 0);
            skill.skillNumbersText = Label("Numbers", s, -100, -45);
            skill.levelupButton = Btn("LevelupButton", s, 180, 0, skill, "OnLevelupClick", null, 160, 120);
            skill.buttonActionText = Label("Action", skill.levelupButton.gameObject, 0, 25);
            skill.costText = Label("Cost", skill.levelupButton.gameObject, 0, -25);
            skill.coinIcon = Img("CoinIcon", skill.levelupButton.gameObject, -60, -25, 30, 30).gameObject;
        }
        GameObject w = Rect("WeaponLevelup", content, -270, -100, 520, 200);
        UIWeaponLevelup weapon = Add<UIWeaponLevelup>(w);
        weapon.iconPanel = Img("Icon", w, -200, 0, 100, 100);
        weapon.nameText = Label("Name", w, -50, 60);
        weapon.descText = Label("Description", w, -50, 20);
        weapon.numbersText = Label("Numbers", w, -50, -20);
        weapon.weaponPieceText = Label("Pieces", w, -50, -60);
        // Sixteen sprite slots, all left null here.
        weapon.weaponSprites = new UnityEngine.Sprite[16];
        weapon.levelupButton = Btn("LevelupButton", w, 180, 0, weapon, "OnLevelupClick", null, 160, 120);
        weapon.costText = Label("Cost", weapon.levelupButton.gameObject, 0, 0);
        Button book = Btn("WeaponBoxButton", content, 270, -400, up, "OnWeaponBoxClicked", "common.weapons", 300, 140);
        // The tutor gets the weapons button and the scroll rect that holds it.
        weaponTutor.openWeaponUIButton = (RectTransform)book.transform;
        weaponTutor.withOpenWeaponUIButtonScrollRect = sr;

        up.playButton = Btn("PlayButton", l, 250, -800, up, "OnPlayClicked", "common.play", 360, 160).gameObject;
        up.heartButton = Btn("HeartButton", l, 250, -800, up, "OnHeartClicked", "common.hearts", 360, 160).gameObject;
        up.lockButton = Img("LockButton", l, 250, -800, 360, 160).gameObject;
        Label("Text", up.lockButton, 0, 0, "common.locked");
        Btn("ReturnButton", l, -350, -800, up, "OnReturnClicked", "common.back", 200, 160);
        return up;
    }

    static void BuildTopBar(GameObject canvas)
    {
        GameObject top = Rect("TopBar", canvas, 0, 900, 1080, 120);
        UITop ui = Add<UITop>(top);
        string[] props = { "Coin", "Diamond", "CurrentLife" };
        string[] handlers = { "OnCoin", "OnDiamond", "OnHeart" };
        for (int i = 0; i < props.Length; i++)
        {
            // The three buttons sit at x -360, -30 and 300.
            Button b = Btn(props[i] + "Button", top, -360 + i * 330, 0, ui, handlers[i], null, 300, 100);
            Text t = Label(props[i], b.gameObject, 0, 10);
            // Each property string must be a UIDataProp member name, or Enum.Parse throws
            // ArgumentException.
            Add<UIBinding>(t.gameObject).property = (UIDataProp)Enum.Parse(typeof(UIDataProp), props[i]);
        }
        Text regen = Label("LifeRegen", top, 300, -60);
        Add<UIBindingLifeRegen>(regen.gameObject);
        Text pieces = Label("WeaponPieces", top, -360, -60);
        // The weapon-pieces label binds through the enum directly rather than by parsing a name.
        Add<UIBinding>(pieces.gameObject).property = UIDataProp.WeaponPieces;
    }

    #endregion

    #region Boxes

    static void BuildBoxes(BattleController battle, WeaponConfig weapons, WeaponTutor weaponTutor)
    {
        // The boxes get their own canvas; the three Canvas calls in this file pass 0, 1 and 10.
        GameObject top = Canvas("TopUI", null, 10);

        GameObject shopObj = Panel("UIShopBox", top, false);
        UIShopBox shop = Add<UIShopBox>(shopObj);
        TabController tabs = Add<TabController>(shopObj);
        // No tab is selected until the box is first shown on one.
        tabs.currIndex = -1;
        // The shop item prefabs are built once and shared by all three tabs.
        GameObject[] itemPrefabs = ShopItemPrefabs();
        string[] tabNames = { "CoinTab", "DiamondTab", "MaterialTab" };
        tabs.tabObjects = new GameObject[tabNames.Length];
        for (int i = 0; i < tabNames.Length; i++)
        {
            GameObject panel = Rect(tabNames[i] + "Panel", shopObj, 0, -100, 1080, 1400, false);
            // The tabs run across the top at x -300, 0 and 300. Each Tab is linked to its panel
            // and selected through a PersistentCall.
            GameObject tabObj = Rect(tabNames[i], shopObj, -300 + i * 300, 700, 280, 120);
            Add<Image>(tabObj);
            Add<Button>(tabObj);
            Tab tab = Add<Tab>(tabObj);
            tab.panel = panel;
            PersistentCall call = Add<PersistentCall>(tabObj);
            call.target = tab;
            call.method = "OnTabSelected";
            UIShopTab shopTab = Add<UIShopTab>(tabObj);
            shopTab.tabIndex = i;
            shopTab.tabButtonText = Label("Text", tabObj, 0, 0);
            shopTab.tabTitle = Label("Title", panel, 0, 620);
            shopTab.scrollContent = Rect("Content", panel, 0, 0, 1080, 1200);
            shopTab.scrollBasePosition0 = Obj("Base0", shopTab.scrollContent, 0, 450);
            shopTab.scrollBasePosition1 = Obj("Base1", shopTab.scrollContent, 0, 250);
            shopTab.itemPerfabs = itemPrefabs;
            tabs.tabObjects[i] = tabObj;
        }
        Btn("CloseButton", shopObj, 460, 860, shop, "Close", "X", 120, 120);

        GameObject weaponObj = Panel("UIWeaponBox", top, false);
        UIWeaponBox weaponBox = Add<UIWeaponBox>(weaponObj);
        Btn("CloseButton", weaponObj, 460, 860, weaponBox, "Close", "X", 120, 120);
        // The row counter advances only for non-null weapons, so rows stay contiguous at y 600,
        // 380, 160 and so on, even when entries are null.
        for (int i = 0, row = 0; i < weapons.weapons.Length; i++)
        {
            if (weapons.weapons[i] == null)
            {
                continue;
            }
            int type = weapons.weapons[i].type;
            // Each row is named after the weapon's type, not its array index.
            GameObject w = Rect("Weapon" + type, weaponObj, 0, 600 - row++ * 220, 1000, 200);
            UIWeaponItem item = Add<UIWeaponItem>(w);
            item.weaponType = type;
            item.weaponIcon = Img("Icon", w, -420, 0, 120, 120).gameObject;
            item.weaponName = Label("Name", w, -150, 60);
            item.weaponSkill = Label("Skill", w, -150, 0);
            item.weaponDes = Label("Description", w, -150, -60);
            item.button = Btn("BuyButton", w, 350, 0, item, "OnButtonClick", null, 240, 140);
            item.weaponPiecesIcon = Img("PieceIcon", item.button.gameObject, -80, -30, 40, 40).gameObject;
            item.buttonStatus = Label("Status", item.button.gameObject, 0, 30);
            item.buttonCost = Label("Cost", item.button.gameObject, 0, -30);
            item.buttonUnequipped = Label("Equip", item.button.gameObject, 0, 0);
            item.buttonEquipped = Img("Equipped", w, 350, 0, 240, 140).gameObject;
            Label("Text", item.buttonEquipped, 0, 0, "common.equipped");
            // The tutor's buy targets are set on the row whose type matches the guide type. If
            // several rows match, the last one wins; if none match, they stay unset.
            if (type == weapons.weaponGuideBuyType)
            {
                weaponTutor.buyWeaponUIButton = (RectTransform)item.button.transform;
                weaponTutor.whitBuyWeaponUIButtonItem = (RectTransform)w.transform;
            }
        }

        GameObject promptObj = Panel("UIPromptBox", top, false);
        UIPromptBox prompt = Add<UIPromptBox>(promptObj);
        prompt.titleText = Label("Title", promptObj, 0, 200);
        prompt.contentText = Label("Content", promptObj, 0, 50);
        prompt.okButton = Btn("OKButton", promptObj, 0, -200, prompt, "Close", "common.ok");

        GameObject npcObj = Panel("UINPCBox", top, false);
        UINPCBox npc = Add<UINPCBox>(npcObj);
        npc.largePanel = Rect("LargePanel", npcObj, 0, -500, 1000, 400);
        npc.largeText = Label("LargeText", npc.largePanel, 0, 0);
        npc.smallPanel = Rect("SmallPanel", npcObj, 0, -500, 800, 300);
        npc.smallText = Label("SmallText", npc.smallPanel, 0, 0);
        npc.okButton = Btn("OKButton", npcObj, 300, -700, npc, "OnOKClicked", "common.ok");

        GameObject awardObj = Panel("UIAwardBox", top, false);
        UIAwardBox award = Add<UIAwardBox>(awardObj);
        // One icon per SystemItemType value, all at the same position.
        award.awardIcons = Array(Enum.GetValues(typeof(SystemItemType)).Length, i => Img("AwardIcon" + i, awardObj, 0, 100, 150, 150).gameObject);
        award.title = Label("Title", awardObj, 0, 300, "awardBox.title");
        award.info = Label("Info", awardObj, 0, -50);
        award.desc = Label("Desc", awardObj, 0, -120);

        GameObject openObj = Panel("UIOpenBox", top, false);
        UIOpenBox open = Add<UIOpenBox>(openObj);
        open.title = Label("Title", openObj, 0, 300);
        open.chestInfo = Label("ChestInfo", openObj, 0, 150);
        // The three open-box buttons get empty labels.
        open.normalButton = Btn("NormalButton", openObj, 0, -100, open, "OnConfirmClick", "").gameObject;
        open.adsButton = Btn("AdsButton", openObj, 0, -250, open, "OnAdsClick", "").gameObject;
        open.diamondButton = Btn("DiamondButton", openObj, 0, -400, open, "OnDiamondClick", "").gameObject;
        open.diamondCostText = Label("DiamondCost", open.diamondButton, 0, -40);

        GameObject resObj = Panel("UIResurrectBox", top, false);
        UIResurrectBox res = Add<UIResurrectBox>(resObj);
        res.title = Label("Title", resObj, 0, 300);
        res.desc = Label("Desc", resObj, 0, 150);
        res.okButton = Btn("OKButton", resObj, 0, -100, res, "OnConfirmClicked").gameObject;
        res.okButtonText = Label("Text", res.okButton, 0, 0);
        res.adsButton = Btn("AdsButton", resObj, 0, -250, res, "OnAdsClicked").gameObject;
        res.adsText = Label("Text", res.adsButton, 0, 0);
        // The ads button's label Text also serves as the countdown text of its UIBindingAdsCD.
        Add<UIBindingAdsCD>(res.adsButton).countdownText = res.adsText;
        res.diamondButton = Btn("DiamondButton", resObj, 0, -400, res, "OnDiamondClicked").gameObject;
        res.diamondText = Label("Text", res.diamondButton, 0, 20);
        res.diamonNumText = Label("Num", res.diamondButton, 0, -30);
        res.closeButton = Btn("CloseButton", resObj, 0, -550, res, "OnExitClicked", "resurrectBox.giveUp").gameObject;

        GameObject setObj = Panel("UISettingsBox", top, false);
        UISettingsBox settings = Add<UISettingsBox>(setObj);
        // Sound sits at y 100 and music at y -100. The second-to-last argument is both the handler
        // and the base of the ON/OFF labels.
        settings.sfxButton = Switch("SfxButton", setObj, 100, settings, "OnSfxSwitchClicked", "Sound");
        settings.bgmButton = Switch("BgmButton", setObj, -100, settings, "OnBgmSwitchClicked", "Music");
        Btn("CloseButton", setObj, 0, -300, settings, "Close", "common.close");

        GameObject pauseObj = Panel("UIPauseBox", top, false);
        UIPauseBox pause = Add<UIPauseBox>(pauseObj);
        Btn("ResumeButton", pauseObj, 0, 100, pause, "OnResumeClicked", "common.resume");
        Btn("ExitButton", pauseObj, 0, -100, pause, "OnExitClicked", "common.exit");
        // The battle holds the pause box so it can reach it directly.
        battle.pauseBox = pause;

        GameObject cheatObj = Obj("Cheat", top);
        Cheat cheat = Add<Cheat>(cheatObj);
        // The hidden tap-code entry and the click effect shown at each of its taps.
        Add<MTUnity.MTCheatView>(cheatObj);
        Add<UICheatView>(cheatObj).clickEffect = Effect("EffectCheatClick");
        cheat.enterButton = Btn("CheatButton", top, -480, -900, cheat, "ShowCheat", "C", 100, 100).gameObject;
        // The cheat entry button is created and then hidden immediately.
        cheat.enterButton.SetActive(false);
        cheat.cheatBox = Panel("CheatBox", top, false);
        // Each name is used both as the button label and as the Cheat method the button calls.
        string[] cheats = { "AddCoin", "AddDiamond", "AddHeart", "AddPiece", "ShowBattleCD", "ResetData", "UseCheatServerTime", "UseNormalServerTime", "CloseCheat" };
        for (int i = 0; i < cheats.Length; i++)
        {
            Btn(cheats[i] + "Button", cheat.cheatBox, 0, 600 - i * 150, cheat, cheats[i], cheats[i], 400, 120);
        }
    }

    static UISwitchButton Switch(string name, GameObject parent, float y, MonoBehaviour target, string method, string label)
    {
        // Built on a regular button with no label; the switch supplies its own label text.
        Button b = Btn(name, parent, 0, y, target, method, null, 400, 120);
        UISwitchButton s = Add<UISwitchButton>(b.gameObject);
        s.labelText = Label("Label", b.gameObject, 0, 0);
        // With "Sound" as the label, the texts become "Sound ON" and "Sound OFF".
        s.onLabel = label + " ON";
        s.offLabel = label + " OFF";
        // The on and off images share the same spot at the button's right side.
        s.onImage = Img("On", b.gameObject, 150, 0, 50, 50).gameObject;
        s.offImage = Img("Off", b.gameObject, 150, 0, 50, 50).gameObject;
        return s;
    }

    /// <summary>Shop item prefabs by ShopItemType of the shop sheet: 0 coins, 1 coins by video,
    /// 2 diamonds, 3 hearts, 4 hearts by video, 5 weapon pieces, 6 pieces by video.</summary>
    static GameObject[] ShopItemPrefabs()
    {
        // Three icon prefabs, shared by the coin, diamond and piece rows.
        GameObject[] icons = { Engine.NewPrefab("Icon0"), Engine.NewPrefab("Icon1"), Engine.NewPrefab("Icon2") };
        // The array index equals the ShopItemType number in the summary above.
        GameObject[] items = new GameObject[7];

        // One button variable is reused; each ShopItem call overwrites it with the new row's
        // button.
        GameObject p = ShopItem("ShopItemCoinNormal", out GameObject button, false);
        UIShopItemCoinNormal coin = Add<UIShopItemCoinNormal>(p);
        coin.iconPerfabs = icons;
        coin.iconHolder = Rect("IconHolder", p, -350, 0, 120, 120).transform;
        coin.titleText = Label("Title", p, -100, 0);
        coin.buttonText = Label("Text", button, 0, 0);
        Call(button, coin, "OnButtonClicked");
        items[0] = p;

        p = ShopItem("ShopItemCoinVideo", out button, true);
        UIShopItemCoinVideo coinVideo = Add<UIShopItemCoinVideo>(p);
        coinVideo.desText = Label("Desc", p, -100, 30);
        coinVideo.desDes = Label("DescDes", p, -100, -30);
        Call(button, coinVideo, "OnVideoButtonClicked");
        items[1] = p;

        p = ShopItem("ShopItemDiamondNormal", out button, false);
        UIShopItemDiamondNormal diamond = Add<UIShopItemDiamondNormal>(p);
        diamond.iconPerfabs = icons;
        diamond.iconHolder = Rect("IconHolder", p, -350, 0, 120, 120).transform;
        diamond.titleText = Label("Title", p, -100, 40);
        diamond.desText = Label("Desc", p, -100, 0);
        diamond.appendText = Label("Append", p, -100, -40);
        diamond.buttonText = Label("Text", button, 0, 0);
        Call(button, diamond, "OnButtonClicked");
        items[2] = p;

        p = ShopItem("ShopItemHeartNormal", out button, false);
        UIShopItemHeartNormal heart = Add<UIShopItemHeartNormal>(p);
        heart.titleText = Label("Title", p, -100, 0);
        heart.iconText = Label("IconText", p, -350, 0);
        heart.buttonText = Label("Text", button, 0, 0);
        Call(button, heart, "OnButtonClicked");
        items[3] = p;

        p = ShopItem("ShopItemHeartVideo", out button, true);
        UIShopItemHeartVideo heartVideo = Add<UIShopItemHeartVideo>(p);
        heartVideo.desText = Label("Desc", p, -100, 30);
        heartVideo.desDes = Label("DescDes", p, -100, -30);
        Call(button, heartVideo, "OnVideoButtonClicked");
        items[4] = p;

        p = ShopItem("ShopItemPieceNormal", out button, false);
        UIShopItemPieceNormal piece = Add<UIShopItemPieceNormal>(p);
        piece.iconPerfabs = icons;
        piece.iconHolder = Rect("IconHolder", p, -350, 0, 120, 120).transform;
        piece.titleText = Label("Title", p, -100, 0);
        piece.buttonText = Label("Text", button, 0, 0);
        Call(button, piece, "OnButtonClicked");
        items[5] = p;

        p = ShopItem("ShopItemPieceVideo", out button, true);
        UIShopItemPieceVideo pieceVideo = Add<UIShopItemPieceVideo>(p);
        pieceVideo.desText = Label("Desc", p, -100, 30);
        pieceVideo.desDes = Label("DescDes", p, -100, -30);
        Call(button, pieceVideo, "OnVideoButtonClicked");
        items[6] = p;
        return items;
    }

    /// <summary>An item row: a prefab whose RectTransform is the row, with its buy (or video) button.</summary>
    static GameObject ShopItem(string name, out GameObject button, bool video)
    {
        // Each row is a 1000 by 180 UI prefab with a UIShopItem.
        GameObject p = UiPrefab(name, 1000, 180);
        Add<UIShopItem>(p);
        // The button is created with no target. Its click is wired afterwards by Call, so the
        // handler goes to the row's own script.
        button = Btn(video ? "VideoButton" : "BuyButton", p, 350, 0, null, null, null, 240, 140).gameObject;
        return p;
    }

    static void Call(GameObject button, MonoBehaviour target, string method)
    {
        // The binding is stored as a target and a method name on a PersistentCall added to the
        // button.
        PersistentCall call = Add<PersistentCall>(button);
        call.target = target;
        call.method = method;
    }

    #endregion
}
