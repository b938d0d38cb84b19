using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The battle's systems as a player meets them: skills, the chest and the resurrection stone, the
/// mob kinds and the bosses' spells, the camera, and the Spine bone timelines the animations use.
/// </summary>
public class BattleSystemTests
{
    /// <summary>Starts a battle on level 2 (no tutorial) for a player who has reached it.</summary>
    static void PlayLevel2(TestGame game)
    {
        User.Instance.SaveGameProgress(2, 1);
        game.Click("UIEnter/NextButton");
        game.Click("UIEnter/PlayButton");
        Assert.True(game.WaitUntil(() => BattleController.instance.state == GameState.Running, 1));
    }

    /// <summary>
    /// Plays on as a user would until step, called each frame, returns true: dashes under the
    /// falling items it wants, strikes at the mobs otherwise, gives up when the tower falls, plays
    /// the next level after a win and replays after a loss. False when step never returned true.
    /// </summary>
    static bool Play(TestGame game, float seconds, Func<BaseBattleItem, bool> wanted, Func<bool> step)
    {
        BattleController battle = BattleController.instance;
        Transform hero = battle.player.transform;
        for (float end = Time.unscaledTime + seconds; Time.unscaledTime < end; )
        {
            if (step())
            {
                return true;
            }
            if (game.IsActive("UIResurrectBox"))
            {
                game.Click("UIResurrectBox/CloseButton");
            }
            if (game.IsActive("UINPCBox/OKButton"))
            {
                game.Click("UINPCBox/OKButton");
            }
            if (game.IsActive("UIEnd"))
            {
                game.Click(game.IsActive("UIEnd/NextButton") ? "UIEnd/NextButton" : "UIEnd/ReplayButton");
                game.Wait(0.5f);
            }
            float x = float.NaN;
            foreach (Transform t in BattleItemGenerator.Instance.battleItemHolder.transform)
            {
                if (wanted(t.GetComponent<BaseBattleItem>()))
                {
                    x = t.position.x;
                }
            }
            if (float.IsNaN(x) && battle.GetCanAsTargetMobs().Count > 0)
            {
                x = ((GameObject)battle.GetCanAsTargetMobs()[0]).transform.position.x;
            }
            float dx = x - hero.position.x;
            game.Run(float.IsNaN(x) || Mathf.Abs(dx) < 0.5f ? "wait 0" : dx > 0 ? "key RightArrow" : "key LeftArrow");
        }
        return false;
    }

    [Fact]
    public void SkillsFallIntoTheSlotsAndATapReleasesThem()
    {
        using var game = new TestGame();
        // A player with every skill unlocked who owns the five weapons; weapon k's hero skill is
        // skill k.
        User.Instance.HeroLevel = 4;
        for (int k = 0; k < 5; k++)
        {
            User.Instance.IncWeaponLevel(k);
        }
        // What a released skill shows: a bigger hero, a blast where he strikes, every mob about
        // frozen (or killed by the cold), the holy shield, the black hole.
        var atTap = new List<Creature>();
        var effects = new Dictionary<HeroSkillType, Func<bool>> {
            { HeroSkillType.Enrage, () => Mathf.Abs(BattleController.instance.player.transform.localScale.x) > 1.2f },
            { HeroSkillType.Explosion, () => GameObject.Find("BombExplosion") != null },
            { HeroSkillType.Freeze, () => atTap.TrueForAll(m => !m.hp.alive || m.GetComponent<BuffManager>().HasBuffType(BuffType.Frozen)) },
            { HeroSkillType.HolyShield, () => UnityEngine.Object.FindObjectOfType<NaturePower>() != null },
            { HeroSkillType.BlackHole, () => GameObject.Find("BlackHole(Clone)") != null } };
        // With mobs about, a tap on a slot releases its skill; a strike follows, which the
        // Explosion needs.
        Action<string, HeroSkillType> release = delegate(string slot, HeroSkillType type)
        {
            Assert.True(game.WaitUntil(() => BattleController.instance.GetCanAsTargetMobs().Count > 0, 10));
            atTap.Clear();
            foreach (GameObject mob in BattleController.instance.GetCanAsTargetMobs())
            {
                atTap.Add(mob.GetComponent<Creature>());
            }
            game.Click(slot + "/Skill" + type + "Button(Clone)");
            game.Wait(0.3f);
            game.Run("key RightArrow");
            Assert.True(game.WaitUntil(effects[type], 1), type + " shows nothing");
        };

        User.Instance.SaveGameProgress(2, 1);
        game.Click("UIEnter/NextButton");
        for (int k = 0; k < 5; k++)
        {
            // Weapon k equipped between battles.
            User.Instance.CurrWeaponType = k;
            game.Click(k == 0 ? "UIEnter/PlayButton" : "UILevelup/PlayButton");
            Assert.True(game.IsActive("HeroSkillLight0"));
            release("SkillSlot0", (HeroSkillType)k);
            Assert.False(game.IsActive("HeroSkillLight0"));
            if (k < 4)
            {
                game.Click("PauseButton");
                game.Click("UIPauseBox/ExitButton");
            }
        }

        // The hero skill comes back after the weapon's 20 s cooldown, and meanwhile the hero
        // catches a falling skill, which fills the first free slot.
        float spent = Time.time;
        Assert.True(Play(game, 22, item => item is SkillInBattle, () => game.IsActive("HeroSkillLight0")));
        Assert.InRange(Time.time - spent, 19, 21);
        Transform slot1 = BattleController.instance.skillManager.skillBasePanel[1];
        Assert.True(Play(game, 30, item => item is SkillInBattle, () => slot1.childCount > 0));
        string name = slot1.GetChild(0).name;
        release("SkillSlot1", (HeroSkillType)Enum.Parse(typeof(HeroSkillType), name.Substring(5, name.IndexOf("Button") - 5)));
        Assert.Equal(0, slot1.childCount);
    }

    [Fact]
    public void TheChestAndTheStoneFallAndTheChestOpensAfterTheBattle()
    {
        using var game = new TestGame();
        PlayLevel2(game);
        // The chest falls 40 to 70 s into a battle, and the stone 10 to 20 s into the battle of
        // one of the first three challenges: the hero catches them, and the stone flies to its
        // counter.
        Transform counters = GameObject.Find("UIBattleItemHolder").transform;
        Vector3 stoneSlot = counters.InverseTransformPoint(GameObject.Find("StoneCounter").transform.position);
        bool stoneKept = false;
        Func<bool> stoneArrived = delegate
        {
            foreach (Transform t in counters)
            {
                stoneKept |= t.GetComponent<ReStoneInBattle>() != null && Vector3.Distance(t.localPosition, stoneSlot) < 1;
            }
            return stoneKept;
        };
        Func<BaseBattleItem, bool> chestOrStone = item => item is TreasureInBattle || item is ReStoneInBattle;
        Assert.True(Play(game, 75, chestOrStone, delegate
        {
            stoneArrived();
            return TreasureManager.Instance.HasTreasure();
        }));
        game.Click("PauseButton");
        game.Click("UIPauseBox/ExitButton");

        // On the level-up screen the chest opens by coins, a video or diamonds, as it drew, for
        // 200, 500 or 1000 coins.
        Assert.True(game.WaitUntil(() => game.IsActive("UIOpenBox"), 1));
        ulong coins = User.Instance.Coin;
        int diamonds = User.Instance.Diamond;
        var awards = new Dictionary<string, ulong> { { "NormalButton", 200 }, { "AdsButton", 500 }, { "DiamondButton", 1000 } };
        string open = null;
        foreach (string button in awards.Keys)
        {
            if (game.IsActive("UIOpenBox/" + button))
            {
                open = button;
            }
        }
        game.Click("UIOpenBox/" + open);
        game.Wait(1.5f);
        Assert.False(game.IsActive("UIOpenBox"));
        Assert.Equal((coins + awards[open]).ToString(), game.Text("TopBar/CoinButton/Coin"));
        Assert.Equal(open == "DiamondButton" ? diamonds - 10 : diamonds, User.Instance.Diamond);

        // The next challenges, until the stone has fallen.
        for (int challenge = 2; challenge <= 3 && !stoneKept; challenge++)
        {
            game.Click("UILevelup/PlayButton");
            Play(game, 25, chestOrStone, stoneArrived);
            game.Click("PauseButton");
            game.Click("UIPauseBox/ExitButton");
        }
        Assert.True(stoneKept);
    }

    [Fact]
    public void MobsActByTheirKindAndBossesCastTheirSpells()
    {
        using var game = new TestGame();
        PlayLevel2(game);
        // Mobs spawned as a wave's rows would (key, place, hp, mass, walk and jump force) before
        // the level's first wave: the kinds far left and slow, so they are long in reaching the
        // tower; the elite brute and the Blade Master beside the hero; the other bosses far right,
        // barely walking, so they cast where they stand. The Yeti King, whose landing freezes
        // all about, comes once the others have shown what they do.
        MobWaveGenerator waves = MobWaveGenerator.Instance;
        Transform holder = BattleController.instance.mobHolder.transform;
        var mobs = new Dictionary<string, Creature>();
        var start = new Dictionary<string, Vector3>();
        Action<string, int, float, int, float> spawn = delegate(string name, int key, float x, int hp, float walk)
        {
            waves.SpawnMobBatch(key, new Vector2(x, -4), 0, 1, 1, new MobBasicInfo(hp, 0, key < 6 ? 1 : 5, walk, 15), 0, false);
            mobs[name] = holder.GetChild(holder.childCount - 1).GetComponent<Creature>();
            start[name] = mobs[name].transform.position;
        };
        spawn("walker", 0, -20, 1000, 2.4f);
        spawn("jumper", 1, -22, 1000, 2.4f);
        spawn("underflyer", 2, -24, 30, 0);
        spawn("stealth", 3, -26, 1000, 2.4f);
        spawn("summoner", 5, -28, 1000, 1.8f);
        spawn("brute", 4, 3, 150, 5.4f);
        float[] bossX = { 4.5f, 12, 14, 16, 18, 20, 22 };
        for (int i = 0; i < 7; i++)
        {
            spawn(GameScene.Bosses[i].Name.Replace("BossAction", ""), 6 + i, bossX[i], 10000, 0.06f);
        }
        int lastId = mobs["WretchedMage"].BattleID;
        Func<string, float> walked = name => Mathf.Abs(start[name].x) - Mathf.Abs(mobs[name].transform.position.x);
        Func<string, bool> springs = name => mobs[name].GetComponent<Rigidbody2D>().velocity.y > 1;
        Func<string[], bool> shown = names => Array.Exists(names, n => GameObject.Find(n) != null);
        // A mage's ball comes down from above the screen to where the hero stands.
        Func<string, bool> fell = name => GameObject.Find(name) != null
            && GameObject.Find(name).transform.position.y < BattleController.instance.player.transform.position.y + 1;
        int fieldFrames = 0;
        var acts = new Dictionary<string, Func<bool>> {
            { "walker walks", () => walked("walker") > 2 },
            { "jumper springs up", () => springs("jumper") && mobs["jumper"].transform.position.y > start["jumper"].y + 0.5f },
            { "underflyer flies", () => walked("underflyer") > 2 && mobs["underflyer"].transform.position.y > start["underflyer"].y - 0.1f },
            { "stealth fades", () => mobs["stealth"].anim.Skeleton.A < 0.5f },
            { "summoner summons", () => Array.Exists(holder.GetComponentsInChildren<Creature>(), c => c.BattleID > lastId) },
            { "brute hops when hit", () => springs("brute") },
            { "BladeMaster", () => shown(new[] { "BladeMasterExplosion" }) },
            { "Colossus", () => shown(new[] { "ColossusExplosion" }) },
            { "Infernal", () => shown(new[] { "InfernalBall(Clone)", "InfernalExplosion" }) },
            { "PerishTree", () => (fieldFrames += shown(new[] { "PerishField(Clone)" }) ? 1 : 0) > 30 },
            { "SkeletonMage", () => fell("SkeletonMageBall(Clone)") },
            { "SpiderQueen", () => shown(new[] { "SpiderBall(Clone)", "SpiderQueenExplosion" }) },
            { "WretchedMage", () => fell("WretchedMageBall(Clone)") },
            { "YetiKing", () => mobs.ContainsKey("YetiKing") && mobs["YetiKing"].transform.position.y > start["YetiKing"].y + 1 } };
        var seen = new HashSet<string>();
        for (float end = Time.unscaledTime + 30; Time.unscaledTime < end && seen.Count < acts.Count; )
        {
            foreach (var act in acts)
            {
                if (!seen.Contains(act.Key) && act.Value())
                {
                    seen.Add(act.Key);
                }
            }
            if (seen.Count == acts.Count - 1 && !mobs.ContainsKey("YetiKing"))
            {
                spawn("YetiKing", 13, 24, 10000, 0.06f);
            }
            // The hero strikes the brute as often as he can while it stands, then waits in the
            // Blade Master's reach.
            bool brute = mobs["brute"].hp.alive;
            float x = brute ? mobs["brute"].transform.position.x : bossX[0] - 1.5f;
            float dx = x - BattleController.instance.player.transform.position.x;
            game.Run(!brute && Mathf.Abs(dx) < 0.5f ? "wait 0" : dx > 0 ? "key RightArrow" : "key LeftArrow");
        }
        var missing = new List<string>(acts.Keys);
        missing.RemoveAll(seen.Contains);
        Assert.Empty(missing);
    }

    [Fact]
    public void TheCameraFollowsZoomsAndShakesAndTheBackgroundFollowsIt()
    {
        using var game = new TestGame();
        Camera cam = Camera.main;
        Transform camera = cam.transform;
        float size = cam.orthographicSize;
        game.Click("UIEnter/PlayButton");
        Transform background = GameObject.Find("Background1(Clone)").transform;

        // The tutorial's first mob comes from the right: the hero dashes at it and the camera
        // follows him, no further than 3.5 at this screen's aspect.
        game.Wait(3);
        float zoomFrom = float.NaN;
        for (int i = 0; i < 60; i++)
        {
            game.Run(i % 12 == 0 ? "key RightArrow" : "wait 0");
            Assert.InRange(camera.position.x, -3.5f, 3.5f);
            if (float.IsNaN(zoomFrom) && cam.orthographicSize < size)
            {
                zoomFrom = camera.position.x;
            }
        }
        Assert.True(zoomFrom > 2);

        // Then the camera zooms in to 70% and turns to the summoned mob on the left, until the
        // notice is closed; it zooms back out to the hero.
        Assert.True(game.WaitUntil(() => game.IsActive("UINPCBox"), 3));
        Assert.Equal(size * 0.7f, cam.orthographicSize, 3);
        Assert.True(camera.position.x < zoomFrom - 0.3f);
        game.Click("UINPCBox/OKButton");
        game.Wait(1.5f);
        Assert.Equal(size, cam.orthographicSize, 3);
        Assert.Equal(3.5f, camera.position.x, 3);
        Assert.Equal(camera.position.x * 0.5f, background.position.x, 3);

        // Strikes that land three in a row shake the camera, which then comes back to its place.
        bool shook = false;
        Assert.True(Play(game, 30, item => false, () => (shook |= camera.position.y != 0) && camera.position.y == 0));
    }

    [Fact]
    public void BoneTimelinesRotateAndScaleTheBones()
    {
        // An arm bone set up at 10 degrees and twice as wide, and a swing: rotation keys 0, 90 and
        // -170 at 0, 1 and 2 s, the first span stepped; scale keys x1 and x3 wide, x1 and x0.5 high,
        // at 0.5 and 2.5 s.
        var data = new Spine.SkeletonData();
        data.bones.Add(new Spine.BoneData(0, "arm", null) { rotation = 10, scaleX = 2 });
        var rotate = new Spine.RotateTimeline(3) { BoneIndex = 0 };
        rotate.SetFrame(0, 0, 0);
        rotate.SetFrame(1, 1, 90);
        rotate.SetFrame(2, 2, -170);
        rotate.SetStepped(0);
        var scale = new Spine.ScaleTimeline(2) { BoneIndex = 0 };
        scale.SetFrame(0, 0.5f, 1, 1);
        scale.SetFrame(1, 2.5f, 3, 0.5f);
        var timelines = new Spine.ExposedList<Spine.Timeline>();
        timelines.Add(rotate);
        timelines.Add(scale);
        var swing = new Spine.Animation("Swing", timelines, 2.5f);
        var skeleton = new Spine.Skeleton(data);
        var state = new Spine.AnimationState(data);
        state.SetAnimation(0, swing, false);
        Spine.Bone arm = skeleton.FindBone("arm");
        // As SkeletonAnimation plays it each frame.
        Action<float> play = delegate(float seconds)
        {
            state.Update(seconds);
            state.Apply(skeleton);
        };

        // 0.25 s: the stepped span holds the first key; the scale keys have not begun.
        play(0.25f);
        Assert.Equal(10, arm.rotation, 3);
        Assert.Equal(2, arm.scaleX, 3);
        Assert.Equal(1, arm.scaleY, 3);
        // 1.5 s: half way from 90 to -170 the short way round, through 180; half way in scale.
        play(1.25f);
        Assert.Equal(10 + 140, arm.rotation, 3);
        Assert.Equal(2 * 2, arm.scaleX, 3);
        Assert.Equal(0.75f, arm.scaleY, 3);
        // 3 s: past the last keys, the bone holds them.
        play(1.5f);
        Assert.Equal(0, Math.IEEERemainder(arm.rotation - (10 - 170), 360), 3);
        Assert.Equal(2 * 3, arm.scaleX, 3);
        Assert.Equal(0.5f, arm.scaleY, 3);

        // Mixed in at half weight, the key pose at 1 s moves the bone half way from its setup.
        skeleton.SetToSetupPose();
        swing.Apply(skeleton, 0, 1, false, null, 0.5f);
        Assert.Equal(10 + 45, arm.rotation, 3);
        Assert.Equal(2.5f, arm.scaleX, 3);
        Assert.Equal(0.9375f, arm.scaleY, 3);
    }
}
