/*
 * Drives the whole game through TestGame and checks what a player would see: screen texts and
 * active objects by path, the game log, and the game's singletons (User, BattleController,
 * LevelController and others). A test builds its own TestGame in a using block, so it is disposed
 * when the test ends. The level-map test passes each game's Home to the next TestGame, so later
 * games see the lives spent by earlier ones. Fight is the shared battle loop: it closes tutorial
 * boxes, taps toward the nearest targetable mob and waits, until a condition holds or time runs
 * out. TowerBar and MobPositions read the tower's bar and the mobs' x positions, so a test can
 * compare them across a pause, a resurrection or a wait.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The start, the level map and the battle as a player meets them: jobs 1 to 5 and 9 of the design.
/// </summary>
public class BattleJobTests
{
    /// <summary>
    /// Plays as a user does: every 0.3 s taps the half of the screen where the nearest mob is and clicks OK on a
    /// tutorial box, until the condition holds; look sees the screen after each step.
    /// </summary>
    static void Fight(TestGame game, Func<bool> until, float seconds, Action look = null)
    {
        // Read once: the whole loop works on the battle that is current when Fight starts.
        BattleController battle = BattleController.instance;
        // t counts game time in the same 0.3 s steps that Wait takes below, so 120 seconds allows
        // 400 steps. until is tested before every step, so a condition that already holds makes no
        // tap at all.
        for (float t = 0; t < seconds && !until(); t += 0.3f)
        {
            // An open tutorial box is dismissed before the tap, as a player would close it.
            if (game.IsActive("UINPCBox/OKButton"))
            {
                game.Click("UINPCBox/OKButton");
            }
            float x = battle.player.transform.position.x;
            // GetCanAsTargetMobs gives an untyped collection, hence Cast. Mobs are ranked by
            // horizontal distance only, and FirstOrDefault gives null when none is targetable;
            // that step then taps nothing and only waits.
            GameObject mob = battle.GetCanAsTargetMobs().Cast<GameObject>().OrderBy(m => Mathf.Abs(m.transform.position.x - x)).FirstOrDefault();
            if (mob != null)
            {
                // The Screen stub is 1080 by 1920, so x 900 is in the right half, x 180 in the
                // left half, and y 900 near mid-height. Example: with the player at x 0 and the
                // nearest mob at x 3, the tap goes to 900 900.
                game.Run(mob.transform.position.x > x ? "tap 900 900" : "tap 180 900");
            }
            game.Wait(0.3f);
            if (look != null)
            {
                look();
            }
        }
        // Checked again after the loop, so running out of time fails with this message instead of
        // returning quietly.
        Assert.True(until(), "the battle never got there");
    }

    static bool TutorialOver()
    {
        // True only once the tutorial flag is off and the wave counter has moved past 0.
        return !BattleTutor.Instance.IsInTutor && MobWaveGenerator.Instance.CurrentWave > 0;
    }

    static float TowerBar()
    {
        // The tower's health as its bar shows it; the tests read 1 as full and 0 as fallen.
        return GameObject.Find("TowerHPBar").GetComponent<ProgressBar>().progress;
    }

    static List<float> MobPositions()
    {
        // x only, in the order the battle lists its mobs. The tests compare these lists element by
        // element, and with Zip, so they depend on that order staying the same.
        return BattleController.instance.GetCanAsTargetMobs().Cast<GameObject>().Select(m => m.transform.position.x).ToList();
    }

    [Fact]
    public void FirstStartLoadsTheSheetsAndADefaultProfileAndShowsTheMap()
    {
        using var game = new TestGame();

        // Assert.Single with a predicate: exactly one install line must be logged on a first
        // start.
        Assert.Single(game.Log.Split('\n'), line => line.StartsWith("MTTracker\tinstall"));
        // The default profile: 300 coins, 20 diamonds, 5 lives and 20 weapon pieces.
        Assert.Equal("300", game.Text("TopBar/CoinButton/Coin"));
        Assert.Equal("20", game.Text("TopBar/DiamondButton/Diamond"));
        Assert.Equal("5", game.Text("TopBar/CurrentLifeButton/CurrentLife"));
        Assert.Equal("20", game.Text("TopBar/WeaponPieces"));
        Assert.Equal("Green Meadow", game.Text("UIEnter/GateName"));
        Assert.True(game.IsActive("UIEnter/PlayButton"));
        Assert.Contains("MTTracker\tenterMap", game.Log);
    }

    [Fact]
    public void LevelMapBrowsesLevelsLocksTheNextAndOffersHeartsWithoutLives()
    {
        string home = null;
        // Five games share one home, and each Play spends one life, so the sixth game starts with
        // 5 - 5 = 0 lives.
        for (int i = 0; i < 5; i++)
        {
            using var played = new TestGame(home);
            home = played.Home;
            played.Click("UIEnter/PlayButton");
            // Quit is called before the using block ends, and before the next game opens the same
            // home.
            played.Quit();
        }
        using var game = new TestGame(home);
        Assert.Equal("0", game.Text("TopBar/CurrentLifeButton/CurrentLife"));
        Assert.True(game.IsActive("UIEnter/HeartButton"));
        Assert.False(game.IsActive("UIEnter/PlayButton"));

        // On the locked level 2 the heart button is hidden, and the lock button takes the clicks.
        game.Click("UIEnter/NextButton");
        Assert.Equal("Dark Forest", game.Text("UIEnter/GateName"));
        Assert.False(game.IsActive("UIEnter/HeartButton"));
        game.Click("UIEnter/LockButton");
        Assert.Equal("Notice", game.Text("UIPromptBox/Title"));
        Assert.Equal("Clear the previous level to unlock this one.", game.Text("UIPromptBox/Content"));
        game.Click("UIPromptBox/OKButton");
        // A notice closed opens the next notice from its callback, and that one's callback runs.
        bool read = false;
        GameController.ShowMessage("1", "first", () => GameController.ShowMessage("2", "second", () => read = true));
        game.Click("UIPromptBox/OKButton");
        Assert.Equal("second", game.Text("UIPromptBox/Content"));
        game.Click("UIPromptBox/OKButton");
        Assert.True(read);

        // Two clicks back from level 2 still show Green Meadow, so Prev stops at the first level.
        game.Click("UIEnter/PrevButton");
        game.Click("UIEnter/PrevButton");
        Assert.Equal("Green Meadow", game.Text("UIEnter/GateName"));
        Assert.False(game.IsActive("UIEnter/LockButton"));
        // With no lives, the heart opens the shop on its material tab.
        game.Click("UIEnter/HeartButton");
        Assert.True(game.IsActive("UIShopBox/MaterialTabPanel"));
    }

    [Fact]
    public void WonBattleCollectsDropsRecordsThePassAndNextStartsLevelTwo()
    {
        using var game = new TestGame();
        game.Click("UIEnter/PlayButton");
        // Starting a battle spends one life: 5 becomes 4.
        Assert.Equal("4", game.Text("TopBar/CurrentLifeButton/CurrentLife"));

        var seen = new HashSet<string>();
        Fight(game, () => BattleController.instance.state == GameState.Finished, 120, delegate
        {
            foreach (CombatText ct in UnityEngine.Object.FindObjectsOfType<CombatText>())
            {
                // Only white combat texts are collected, and only while active.
                if (ct.isActiveAndEnabled && ct.text.color == Color.white)
                {
                    // "10" gets tagged with the side of x 0 it appeared on, so that strikes in
                    // both directions are proven; other values are kept as their bare text.
                    seen.Add(ct.text.text + (ct.text.text == "10" ? (ct.transform.position.x < 0 ? " left" : " right") : ""));
                }
            }
            seen.Add(game.Text("StagePanel/StageText"));
        });
        // The hero (10) strikes both ways, the tower (5) and the fairy (3) shoot, and the level's three stages come.
        Assert.Subset(seen, new HashSet<string> { "10 left", "10 right", "5", "3", "Stage 3" });

        Assert.Equal("STAGE CLEAR", game.Text("UIEnd/Title"));
        Assert.False(game.IsActive("UIEnd/ReplayButton"));
        // Substring(1) drops the text's first character before parsing.
        int coins = int.Parse(game.Text("UIEnd/Coins").Substring(1));
        Assert.True(coins > 0, "no coin picked up in the battle");
        // A second of waiting before the profile is read; >= only requires the battle's coins on
        // top of the starting 300.
        game.Wait(1);
        Assert.True(User.Instance.Coin >= 300 + (ulong)coins);
        Assert.Equal(1, User.Instance.GetLevelPassedTimes(1));
        Assert.Equal(2, User.Instance.Level);

        game.Click("UIEnd/NextButton");
        game.Wait(0.5f);
        Assert.Contains("MTTracker\tlevelPass", game.Log);
        Assert.Equal(2, LevelController.Instance.CurrentLevel);
        // Level 2 spends one more life: 4 becomes 3.
        Assert.Equal("3", game.Text("TopBar/CurrentLifeButton/CurrentLife"));
        Assert.Equal("Stage 1", game.Text("StagePanel/StageText"));
        // The second battle starts without the tutorial.
        Assert.False(BattleTutor.Instance.IsInTutor);
    }

    [Fact]
    public void LostBattleOffersResurrectionThenFailsWithTheFinalBossAndReplays()
    {
        using var game = new TestGame();
        // No stone falls in this game's first turns, so the fall offers the video and the diamonds.
        ResurrectionManager.Instance.minTurnGap = ResurrectionManager.Instance.maxTurnGap = 5;
        ResurrectionManager.Instance.UpdateGenerateTurn();
        game.Click("UIEnter/PlayButton");
        // Level 1 is won as in the won-battle test, to reach level 2.
        Fight(game, () => BattleController.instance.state == GameState.Finished, 120);
        game.Click("UIEnd/NextButton");

        // Level 2 left to itself: mobs reach the tower and bring it down.
        Assert.True(game.WaitUntil(() => TowerBar() < 1, 30), "no mob hit the tower");
        Assert.True(game.WaitUntil(() => game.IsActive("UIResurrectBox"), 300), "the tower never fell");
        Assert.Equal(0, TowerBar());
        Assert.Equal("The tower has fallen. Watch a video or pay diamonds to fight on.", game.Text("UIResurrectBox/Desc"));
        Assert.True(game.IsActive("UIResurrectBox/AdsButton"));
        Assert.True(game.IsActive("UIResurrectBox/CloseButton"));
        // The diamond price shown is 20, the amount the click below must take.
        Assert.Equal("x20", game.Text("UIResurrectBox/DiamondButton/Num"));
        int diamonds = User.Instance.Diamond;
        List<float> before = MobPositions();
        // At least one mob stands within 2 units of x 0 when the box opens.
        Assert.Contains(before, x => Mathf.Abs(x) < 2);
        game.Wait(1);
        // With the box open, a second of game time leaves every mob where it was.
        Assert.Equal(before, MobPositions());

        game.Click("UIResurrectBox/DiamondButton");
        // The diamonds go at the click, before OK is pressed.
        Assert.Equal(diamonds - 20, User.Instance.Diamond);
        Assert.Equal("CONTINUE", game.Text("UIResurrectBox/OKButton/Text"));
        game.Click("UIResurrectBox/OKButton");
        Assert.False(game.IsActive("UIResurrectBox"));
        Assert.Equal(1, TowerBar());
        // The mobs at the tower are knocked back.
        Assert.All(before.Zip(MobPositions()).Where(p => Mathf.Abs(p.First) < 2), p => Assert.True(Mathf.Abs(p.Second) > Mathf.Abs(p.First)));

        // The one resurrection of this turn is used: the next fall ends the battle.
        Assert.True(game.WaitUntil(() => BattleController.instance.state == GameState.Finished, 300), "the tower never fell again");
        Assert.Equal("FAILED", game.Text("UIEnd/Title"));
        Assert.False(game.IsActive("UIEnd/NextButton"));
        Assert.Equal(1, BattleController.instance.finalBoss.anim.Skeleton.A);
        // Kept to show that Replay spends no life.
        string lives = game.Text("TopBar/CurrentLifeButton/CurrentLife");

        game.Click("UIEnd/ReplayButton");
        game.Wait(0.5f);
        Assert.False(game.IsActive("UIEnd"));
        Assert.Equal(1, TowerBar());
        Assert.Equal(GameState.Running, BattleController.instance.state);
        Assert.Equal(lives, game.Text("TopBar/CurrentLifeButton/CurrentLife"));

        // The tower falls in the frame in which the wave's last mob goes: the battle is lost, and
        // no next wave comes.
        Assert.True(game.WaitUntil(() => MobPositions().Count > 0, 10), "no mob in the replay");
        int wave = MobWaveGenerator.Instance.CurrentWave;
        foreach (GameObject mob in BattleController.instance.GetCanAsTargetMobs())
        {
            // A 1e6 hit kills every target. The mobs go first and the tower after, both before any
            // frame runs, so all of them fall in the same frame.
            mob.GetComponent<Creature>().TakeHit(new DamageResultData(1e6f, true), null);
        }
        BattleController.instance.tower.GetComponent<HP>().TakeHit(1e6f);
        // One 0.1 s step is enough for the end screen; the wave counter must not move.
        game.Wait(0.1f);
        Assert.Equal("FAILED", game.Text("UIEnd/Title"));
        Assert.Equal(wave, MobWaveGenerator.Instance.CurrentWave);
    }

    [Fact]
    public void PauseFreezesTheBattleResumeGoesOnAndExitLeavesIt()
    {
        using var game = new TestGame();
        game.Click("UIEnter/PlayButton");
        // The battle is fought until the tutorial is over, then left to run for half a second so
        // mobs are moving.
        Fight(game, TutorialOver, 60);
        game.Wait(0.5f);

        game.Click("PauseButton");
        Assert.True(game.IsActive("UIPauseBox"));
        List<float> paused = MobPositions();
        game.Wait(1);
        // A second paused leaves every mob x unchanged.
        Assert.Equal(paused, MobPositions());
        game.Click("UIPauseBox/ResumeButton");
        Assert.False(game.IsActive("UIPauseBox"));
        game.Wait(1);
        // After resuming, a second of game time moves at least one mob.
        Assert.NotEqual(paused, MobPositions());

        // Leaving the app pauses the battle too.
        Engine.Pause(true);
        Engine.Pause(false);
        game.Wait(0.5f);
        Assert.True(game.IsActive("UIPauseBox"));
        game.Click("UIPauseBox/ExitButton");
        Assert.False(game.IsActive("Battle"));
        Assert.True(game.IsActive("UILevelup"));
        Assert.Contains("MTTracker\tlevelEnd", game.Log);
        // Leaving through Exit records no pass for level 1.
        Assert.Equal(0, User.Instance.GetLevelPassedTimes(1));
    }

    [Fact]
    public void FirstBattleTeachesTheStrikeWithADummyAndASummonedMob()
    {
        using var game = new TestGame();
        game.Click("UIEnter/PlayButton");
        // Three seconds in, the first tutorial operation is logged and the dummy, the click hint
        // and the arrow are shown.
        game.Wait(3);
        Assert.Contains("\tOperation\t1", game.Log);
        Assert.True(game.IsActive("TutorDummy(Clone)"));
        Assert.True(game.IsActive("TutorClick(Clone)"));
        Assert.True(game.IsActive("TutorArrow(Clone)"));
        float dummy = GameObject.Find("TutorDummy(Clone)").transform.position.x;
        // During the tutorial the pause button opens no box, and the dummy stays in place over 2
        // seconds.
        game.Click("PauseButton");
        Assert.False(game.IsActive("UIPauseBox"));
        game.Wait(2);
        Assert.Equal(dummy, GameObject.Find("TutorDummy(Clone)").transform.position.x);
        // No combat text has shown before the first tap.
        Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<CombatText>(), t => t.isActiveAndEnabled);

        // The dummy has 10 seconds to be struck down; Fight taps toward it as the nearest target.
        Fight(game, () => !game.IsActive("TutorDummy(Clone)"), 10);
        Assert.Contains("\tOperation\t2", game.Log);
        Assert.True(game.WaitUntil(() => game.IsActive("UINPCBox"), 3), "no box about the summoned mob");
        Assert.Equal("A mob is coming! Tap the side it comes from to strike it.", game.Text("UINPCBox/SmallPanel/SmallText"));
        // The box pauses the battle, and OK sets it running again.
        Assert.Equal(GameState.Pause, BattleController.instance.state);
        game.Click("UINPCBox/OKButton");
        Assert.Equal(GameState.Running, BattleController.instance.state);

        // Left alone, the summoned mob lands by the tower and hits it: no damage, but a box asking to try again.
        string retry = "It hit the tower! Tap on its side to strike it, try again.";
        Assert.True(game.WaitUntil(() => game.IsActive("UINPCBox") && game.Text("UINPCBox/SmallPanel/SmallText") == retry, 5), "no box when the mob hit the tower");
        Assert.Equal(GameState.Pause, BattleController.instance.state);
        // The tower bar stays full after the tutorial mob's hit.
        Assert.Equal(1, TowerBar());

        Fight(game, TutorialOver, 20);
        Assert.Contains("\tOperation\t3", game.Log);
        // A tutor box whose OK opens the next box: the next OK runs the next callback.
        bool read = false;
        GameController.ShowNPCBox("first", () => GameController.ShowNPCBox("second", () => read = true));
        game.Click("UINPCBox/OKButton");
        Assert.Equal("second", game.Text("UINPCBox/SmallPanel/SmallText"));
        game.Click("UINPCBox/OKButton");
        Assert.True(read);
        // Once the tutorial is over, the click hint is gone and the battle is on its first stage.
        Assert.False(game.IsActive("TutorClick(Clone)"));
        Assert.Equal("Stage 1", game.Text("StagePanel/StageText"));
    }
}
