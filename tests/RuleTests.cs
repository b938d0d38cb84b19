using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Google.GData.Spreadsheets;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the jobs rest on: mob action tables, buffs, awards, the save file, config cells, the
/// UI data listeners and the small helpers.
/// </summary>
public class RuleTests
{
    /// <summary>
    /// A mob made from the battle's pool and set up as a wave sets it up (the battle itself stays
    /// closed), its actions then stopped so that only the test applies them.
    /// </summary>
    static Creature Mob(string name, params Type[] extraActions)
    {
        BattleController battle = GameController.Instance.battle;
        MobPool pool = battle.GetComponentInChildren<MobPool>(true);
        int index = Array.FindIndex(pool.prefabs, p => p.name == name);
        GameObject obj = UnityEngine.Object.Instantiate(pool.prefabs[index]);
        foreach (Type t in extraActions)
        {
            obj.AddComponent(t);
        }
        Creature creature = obj.GetComponent<Creature>();
        creature.Init(1, index, battle.tower.gameObject, null);
        Engine.RunFrame(Program.Frame);
        creature.StopAllMobActions();
        return creature;
    }

    static bool Apply<T>(Creature creature, bool byRelation) where T : MobAction
    {
        return creature.ApplyForExecutingMobAction(creature.GetComponent<T>(), byRelation);
    }

    static string Running(Creature creature)
    {
        return string.Join(",", creature.CurrentActions.Keys.OrderBy(k => k));
    }

    [Fact]
    public void MobActionsFollowTheCoexistPriorityAndRelationTables()
    {
        using var game = new TestGame();

        // Walk coexists with nothing, but Stealth coexists with Walk, so a stealthy mob fades out
        // as it starts walking and keeps walking.
        Creature sneak = Mob("Summoner", typeof(Stealth));
        Assert.True(Apply<Walk>(sneak, true));
        Assert.Equal("Stealth,Walk", Running(sneak));
        // SummonMobs ties with Stealth, so it is refused, and the Walk it outranks keeps running.
        Assert.False(Apply<SummonMobsByKey>(sneak, false));
        Assert.Equal("Stealth,Walk", Running(sneak));
        // Attack outranks both; Stealth may join an Attack, but Walk's row rejects them.
        Assert.True(Apply<Attack>(sneak, false));
        Assert.Equal("Attack", Running(sneak));
        Assert.True(Apply<Stealth>(sneak, false));
        Assert.Equal("Attack,Stealth", Running(sneak));
        Assert.False(Apply<Walk>(sneak, true));
        Assert.True(Apply<OnHit>(sneak, false));
        Assert.Equal("OnHit", Running(sneak));
        // Walk's row lets it run beside a summon, and then Stealth joins both.
        sneak.RemoveAllMobActions(MobActionType.None);
        Assert.True(Apply<SummonMobsByKey>(sneak, false));
        Assert.True(Apply<Walk>(sneak, true));
        Assert.Equal("SummonMobs,Stealth,Walk", Running(sneak));

        // Jump overrides Walk; OnHit coexists with Jump and, by priority, refuses Attack.
        Creature jumper = Mob("Jumper");
        Assert.True(Apply<Walk>(jumper, true));
        Assert.True(Apply<Jump>(jumper, true));
        Assert.Equal("Jump", Running(jumper));
        Assert.True(Apply<OnHit>(jumper, false));
        Assert.Equal("OnHit,Jump", Running(jumper));
        Assert.False(Apply<Attack>(jumper, false));
        Assert.False(Apply<Walk>(jumper, true));
        Assert.Equal("OnHit,Jump", Running(jumper));
        // A running action re-enters; nothing new starts while stunned.
        jumper.GetComponent<BuffManager>().AddBuff(new StunBuff(BuffType.Stun, 5));
        Assert.True(Apply<OnHit>(jumper, false));
        jumper.RemoveAllMobActions(MobActionType.None);
        Assert.False(Apply<Walk>(jumper, true));
        Assert.Equal("", Running(jumper));
    }

    [Fact]
    public void BuffsRefreshOrIgnoreRepeatsAndAFieldBuffEndsWithItsContact()
    {
        using var game = new TestGame();
        Creature mob = Mob("Walker");
        BuffManager buffs = mob.GetComponent<BuffManager>();

        // Refresh: a repeat only ever lengthens the running buff, whose rate stays.
        buffs.AddBuff(new SlowDownBuff(0.5f, 2));
        game.Wait(1);
        buffs.AddBuff(new SlowDownBuff(0.2f, 3));
        buffs.AddBuff(new SlowDownBuff(0.2f, 1));
        game.Wait(2.5f);
        Assert.Equal(0.5f, mob.SpeedFactor);
        game.Wait(1);
        Assert.Equal(1f, mob.SpeedFactor);

        // Ignore: a repeat changes nothing.
        buffs.strategy = BuffStrategy.Ignore;
        buffs.AddBuff(new SlowDownBuff(0.5f, 1));
        buffs.AddBuff(new SlowDownBuff(0.2f, 5));
        Assert.Equal(0.5f, mob.SpeedFactor);
        game.Wait(1.5f);
        Assert.Equal(1f, mob.SpeedFactor);

        // A field's float has no time limit: it holds the mob while they touch and ends when they part.
        BoxCollider2D field = new GameObject("Field", typeof(BoxCollider2D)).GetComponent<BoxCollider2D>();
        field.size = new Vector2(4, 4);
        field.isTrigger = true;
        field.transform.position = mob.transform.position;
        buffs.AddBuff(new FloatBuff(1, field));
        game.Wait(3);
        Assert.True(buffs.IsStunned());
        Assert.True(mob.GetComponent<Rigidbody2D>().isKinematic);
        field.transform.position = new Vector3(50, 50, 0);
        game.Wait(0.1f);
        Assert.False(buffs.IsStunned());
        Assert.False(mob.GetComponent<Rigidbody2D>().isKinematic);
        Assert.False(mob.GetComponent<Collider2D>().isTrigger);
    }

    [Fact]
    public void AwardsShowABoxOnlyForTheirSourcesAndStayInBounds()
    {
        using var game = new TestGame();
        User user = User.Instance;
        ulong coins = user.Coin;
        foreach (GotGoodsSourceVia src in new[] { GotGoodsSourceVia.Alchemy, GotGoodsSourceVia.TreaureChest, GotGoodsSourceVia.DailyAward, GotGoodsSourceVia.Ads })
        {
            Assert.True(user.GetAwardsWithCheckNoticeBox(new SystemItem(SystemItemType.Coin, 10), src), src.ToString());
        }
        Assert.True(game.IsActive("UIAwardBox"));
        game.Wait(2.5f);
        foreach (GotGoodsSourceVia src in new[] { GotGoodsSourceVia.Battle, GotGoodsSourceVia.Shop, GotGoodsSourceVia.Regen, GotGoodsSourceVia.Cheat })
        {
            Assert.False(user.GetAwardsWithCheckNoticeBox(new SystemItem(SystemItemType.Coin, 10), src), src.ToString());
        }
        // Two awards never show a box, and an item the profile does not hold is not applied.
        var two = new List<SystemItem> { new SystemItem(SystemItemType.Coin, 5), new SystemItem(SystemItemType.WeaponPiece, 5) };
        Assert.False(user.GetAwardsWithCheckNoticeBox(two, GotGoodsSourceVia.Ads));
        Assert.False(user.GetAwardsWithCheckNoticeBox(new SystemItem(SystemItemType.Pack, 1), GotGoodsSourceVia.Ads));
        Assert.False(game.IsActive("UIAwardBox"));
        Assert.Equal(coins + 85, user.Coin);

        // Hearts stop at 99; diamonds, coins and pieces stop at 0.
        user.GetAwardsWithCheckNoticeBox(new SystemItem(SystemItemType.Heart, 200), GotGoodsSourceVia.Shop);
        Assert.Equal(99, user.CurrentLife);
        user.CostDiamond(user.Diamond + 10, new SystemItem(SystemItemType.Coin, 1), CostDiamondSourceVia.BuyCoin);
        Assert.Equal(0, user.Diamond);
        user.CostCoin(user.Coin + 10, new SystemItem(SystemItemType.Coin, 1), OtherCostSourceVia.TeamLevelUP);
        Assert.Equal(0UL, user.Coin);
        user.CostWeaponPieces(user.WeaponPieces + 10, new SystemItem(SystemItemType.WeaponPiece, 1), OtherCostSourceVia.WeaponLevelUP);
        Assert.Equal(0UL, user.WeaponPieces);
    }

    [Fact]
    public void AFurtherHeartCostKeepsTheRunningLifeClock()
    {
        using var game = new TestGame();
        User user = User.Instance;

        // The clock starts when lives drop below the cap, and a further cost keeps it.
        user.CostHeart(3);
        user.LastLifeUpdatedTime = DateTime.UtcNow.AddSeconds(-100);
        user.CostHeart(1);
        Assert.InRange(user.SecondsPassedSinceLifeUpdated, 99, 110);
    }

    /// <summary>A time server as stubs/TimeServer, answering Now as Unix seconds, or Body when set.</summary>
    sealed class TimeServer : IDisposable
    {
        readonly HttpListener _listener = new HttpListener();
        public readonly string Url;
        public long Now;
        public string Body;

        public TimeServer()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            _listener.Prefixes.Add(Url);
            _listener.Start();
            Serve();
        }

        async void Serve()
        {
            try
            {
                while (true)
                {
                    HttpListenerContext context = await _listener.GetContextAsync();
                    byte[] body = System.Text.Encoding.ASCII.GetBytes(Body ?? Now.ToString());
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                }
            }
            catch (Exception)
            {
                // closed
            }
        }

        /// <summary>Serves a new time and lets the game fetch it.</summary>
        public void Set(TestGame game, long now)
        {
            Now = now;
            ServerTime.Instance.ServerURL = Url;
            game.Wait(0.1f);
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }

    [Fact]
    public void TheNextDailyClaimOpensAtTheServersMidnight()
    {
        // An answer that is not a time leaves server time unknown, and the game asks again.
        using var server = new TimeServer { Body = "<html>busy</html>" };
        string url = Environment.GetEnvironmentVariable("SERVER_TIME_URL");
        Environment.SetEnvironmentVariable("SERVER_TIME_URL", server.Url);
        using var game = new TestGame();
        Environment.SetEnvironmentVariable("SERVER_TIME_URL", url);
        game.Wait(0.5f);
        Assert.False(ServerTime.Instance.Valueable);
        User user = User.Instance;
        long evening = new DateTimeOffset(2024, 3, 1, 18, 0, 0, TimeSpan.Zero).ToUnixTimeSeconds();
        server.Body = null;
        server.Now = evening;
        Assert.True(game.WaitUntil(() => ServerTime.Instance.Valueable, 3), "no second request");
        server.Set(game, evening);
        user.IsOpenGotDailyDiamondAward = true;
        user.GotDailyDiamondAward();

        // The next claim opens at midnight of the server's day, not a day after the claim.
        server.Set(game, evening + 6 * 3600 - 60);
        user.DailyDiamondAwardTick();
        Assert.Equal(DailyDiamondStatus.Wait, user.GetDailyDiamondStatus());
        server.Set(game, evening + 6 * 3600);
        user.DailyDiamondAwardTick();
        Assert.Equal(DailyDiamondStatus.Get, user.GetDailyDiamondStatus());
    }

    [Fact]
    public void TheSaveFileRoundTripsTheProfileAndRefusesOtherTypes()
    {
        // What the profile holds, read before saving and again after loading in a new run.
        Func<User, object>[] kept = {
            u => u.Coin, u => u.Diamond, u => u.CurrentLife, u => u.WeaponPieces, u => u.Level, u => u.Stage,
            u => u.HeroLevel, u => u.TowerLevel, u => u.FairyLevel, u => u.Sfx, u => u.Bgm,
            u => Math.Round(Helper.GetUTCTimestamp(u.LastLifeUpdatedTime)),
            u => u.LastFreeCoinsTime, u => u.CurrWeaponType, u => u.GetWeaponLevel(2), u => u.GetWeaponLevel(4),
            u => u.GetHeroSkillLevel(HeroSkillType.Freeze), u => u.GetLevelPassedTimes(1), u => u.GetLevelPassedTimes(2),
            u => u.HavingRelicsKey("amulet") && u.HavingRelicsKey("crown"),
            u => { u.DailyDiamondAwardTick(); return u.GetDailyDiamondStatus() != DailyDiamondStatus.Buy; } };
        object[] saved;
        string home;
        using (var game = new TestGame())
        {
            User user = User.Instance;
            user.GetAwardsWithCheckNoticeBox(new List<SystemItem> { new SystemItem(SystemItemType.Coin, 1234), new SystemItem(SystemItemType.WeaponPiece, 7) }, GotGoodsSourceVia.Battle);
            user.CostDiamond(5, new SystemItem(SystemItemType.Coin, 1), CostDiamondSourceVia.BuyCoin);
            user.CostHeart(2);
            user.SaveGameProgress(3, 2);
            user.HeroLevel = 4;
            user.TowerLevel = 3;
            user.FairyLevel = 2;
            user.IncWeaponLevel(2);
            user.IncWeaponLevel(2);
            user.IncWeaponLevel(4);
            user.IncHeroSkillLevel(HeroSkillType.Freeze);
            user.IncLevelPassRecord(1);
            user.IncLevelPassRecord(1);
            user.IncLevelPassRecord(2);
            user.Sfx = false;
            user.Bgm = false;
            user.ResetFreeCoinsCountdown();
            user.IsOpenGotDailyDiamondAward = true;
            user.AddRelics("amulet");
            user.AddRelics("crown");
            saved = Array.ConvertAll(kept, k => k(user));
            SaveLoad.Save();
            home = game.Home;
        }

        using var again = new TestGame(home);
        for (int i = 0; i < kept.Length; i++)
        {
            Assert.True(Equals(saved[i], kept[i](User.Instance)), i + ": " + saved[i] + " " + kept[i](User.Instance));
        }

        string file = Application.persistentDataPath + "/ud.bin";
        using (FileStream stream = File.Create(file))
        {
            new BinaryFormatter().Serialize(stream, new List<int> { 1 });
        }
        Assert.Throws<SerializationException>(() => SaveLoad.Load());
    }

    static CellEntry Cell(string value)
    {
        return new CellEntry(1, 1, value);
    }

    [Fact]
    public void ConfigCellsParseAndRefuseBadFormats()
    {
        Section single = Config.ParseSection(Cell("7"));
        Assert.Equal(7f, single.min);
        Assert.Equal(7f, single.max);
        Section range = Config.ParseSection(Cell("40 70"));
        Assert.Equal(40f, range.min);
        Assert.Equal(70f, range.max);
        Assert.Equal(3f, Config.ParseSection(Cell("2,3")).max);
        Assert.Null(Config.ParseSection(Cell("1 2 3")));
        Assert.Null(Config.ParseSection((CellEntry)null));
        Assert.Throws<FormatException>(() => Config.ParseSection(Cell("a b")));

        Assert.Equal(new[] { 30, 25, 20 }, Config.ParseArray<int>(Cell("30 25,20")));
        Assert.Equal(new[] { 0f, 200f }, Config.ParseArray<float>(Cell("0 200")));
        // Other element types are left at their default.
        Assert.Equal(new string[2], Config.ParseArray<string>(Cell("a b")));
        Assert.Null(Config.ParseArray<int>((CellEntry)null));
        Assert.Throws<FormatException>(() => Config.ParseArray<int>(Cell("1 x")));

        PropValue prop = Config.ParsePropValue(Cell("hp,20"));
        Assert.Equal("hp", prop.name);
        Assert.Equal(20f, prop.value);
        Assert.Null(Config.ParsePropValue(Cell("hp")));
        Assert.Null(Config.ParsePropValue(Cell("hp 20 30")));
        Assert.Null(Config.ParsePropValue((CellEntry)null));
        Assert.Throws<FormatException>(() => Config.ParsePropValue(Cell("hp x")));

        // The sheet's dot decimals read the same on a device whose locale writes a comma.
        CultureInfo culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("fr-FR");
        try
        {
            Assert.Equal(1.5f, Config.ParseSection(Cell("0.5 1.5")).max);
            Assert.Equal(new[] { 0.5f }, Config.ParseArray<float>(Cell("0.5")));
            Assert.Equal(0.5f, Config.ParsePropValue(Cell("hp,0.5")).value);
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void ObjectsThatGoTakeTheirListenersWithThem()
    {
        using var game = new TestGame();
        // Every screen once: the map, the menu, the upgrades, the weapons, the shop and a battle.
        User.Instance.SaveGameProgress(2, 1);
        game.Click("UIEnter/NextButton");
        game.Click("UIEnter/PlayButton");
        game.Wait(0.5f);
        game.Click("PauseButton");
        game.Click("UIPauseBox/ExitButton");
        game.Click("ReturnButton");
        game.Click("UpgradeButton");
        game.Click("WeaponBoxButton");
        game.Click("UIWeaponBox/CloseButton");
        game.Click("CoinButton");
        // A scene load takes every object with it.
        foreach (Transform t in UnityEngine.Object.FindObjectsOfType(typeof(Transform), true))
        {
            if (t.parent == null)
            {
                UnityEngine.Object.Destroy(t.gameObject);
            }
        }
        Engine.RunFrame(Program.Frame);
        var callbacks = (Dictionary<UIDataProp, UIBindingCallback>)typeof(UIData)
            .GetField("_callbacks", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).GetValue(null);
        var left = callbacks.Values.Where(c => c != null).SelectMany(c => c.GetInvocationList()).Select(d => d.Target.GetType().Name).Distinct();
        Assert.Empty(left);
    }

    [Fact]
    public void EnrageMultipliesTheStrikeByItsLevelsDamage()
    {
        using var game = new TestGame();
        User.Instance.IncHeroSkillLevel(HeroSkillType.Enrage);
        User.Instance.SaveGameProgress(2, 1);
        game.Click("UIEnter/NextButton");
        game.Click("UIEnter/PlayButton");
        Hero hero = BattleController.instance.player.GetComponent<Hero>();
        hero.GetComponent<ViolentSkill>().Active = true;
        game.Wait(0.1f);
        // The hero grows by the skill's scale; Lv.2 deals 160% damage.
        Assert.Equal(1.5f, Mathf.Abs(hero.transform.localScale.x), 3);
        // A mob standing in the way of a dash takes one enraged strike (10 at hero Lv.1) from it.
        Transform holder = BattleController.instance.mobHolder.transform;
        MobWaveGenerator.Instance.SpawnMobBatch(0, new Vector2(hero.transform.position.x + 1.5f, -4), 0, 1, 1, new MobBasicInfo(1000, 0, 1, 0, 0), 0, false);
        Creature mob = holder.GetChild(holder.childCount - 1).GetComponent<Creature>();
        game.Wait(0.5f);
        game.Run("key RightArrow");
        game.Wait(0.5f);
        Assert.Equal(16f, (1 - mob.hp.bar.progress) * 1000, 2);
    }

    [Fact]
    public void CooldownsProgressBySpeedAndFinishOnlyWhenActive()
    {
        Engine.Reset();
        CdController cd = new CdController();
        cd.StartCount(10);
        Engine.RunFrame(3);
        Assert.Equal(0.3f, cd.GetProgress(), 3);
        cd.Speed = 2;
        Assert.Equal(0.6f, cd.GetProgress(), 3);
        // The time left ignores speed.
        Assert.Equal(7f, cd.GetTimeLeft(), 3);
        Engine.RunFrame(2);
        Assert.False(cd.Finished());
        cd.Active = true;
        Assert.True(cd.Finished());
        // No speed, or a negative one, holds the cooldown at no progress.
        cd.Speed = -1;
        Assert.Equal(0f, cd.GetProgress());
        cd.Speed = 1;
        cd.UpdateActiveTime();
        Assert.False(cd.Finished());
        cd.StartCount(0);
        Assert.True(cd.Finished());
        Engine.Reset();
    }

    [Fact]
    public void LargeNumbersShowTwoDecimalsAndASuffix()
    {
        Assert.Equal("999", Helper.formatLargeNumber(999));
        Assert.Equal("1K", Helper.formatLargeNumber(1000));
        Assert.Equal("1.5K", Helper.formatLargeNumber(1500));
        Assert.Equal("1.23M", Helper.formatLargeNumber(1234567));
        Assert.Equal("18.45S", Helper.formatLargeNumber(ulong.MaxValue));
    }

    [Fact]
    public void RandomByWeightPicksInProportionAndSkipsZeroWeights()
    {
        Engine.Reset();
        string[] names = { "a", "b", "c" };
        int[] counts = new int[3];
        for (int i = 0; i < 4000; i++)
        {
            counts[Array.IndexOf(names, BattleItemGenerator.RandomByWeight(names, new[] { 1, 0, 3 }))]++;
        }
        Assert.Equal(0, counts[1]);
        Assert.InRange(counts[2], 2850, 3150);
        // With every weight at zero the last one is picked.
        Assert.Equal("c", BattleItemGenerator.RandomByWeight(names, new[] { 0, 0, 0 }));
        Assert.Equal("a", BattleItemGenerator.RandomByWeight(names, new[] { 2, 0, 0 }));
    }

    [Fact]
    public void CoinTabAwardsAreReadByHeroLevelWithinTheSheet()
    {
        using var game = new TestGame();
        ShopConfig shop = Config.Get<ShopConfig>();
        Assert.Equal(50UL, shop.GetCoinTabAward(0, 1).value);
        Assert.Equal(600UL, shop.GetCoinTabAward(1, 2).value);
        SystemItem last = shop.GetCoinTabAward(3, 20);
        Assert.Equal(SystemItemType.Coin, last.type);
        Assert.Equal(159740UL, last.value);
        foreach (int[] outside in new[] { new[] { -1, 1 }, new[] { 4, 1 }, new[] { 0, 0 }, new[] { 0, 21 } })
        {
            Assert.Equal(SystemItemType.Undefined, shop.GetCoinTabAward(outside[0], outside[1]).type);
        }
    }
}
