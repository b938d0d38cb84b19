using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One game as the player builds it (GameScene, configs from src/Config), with its own profile folder
/// (HOME), driven as a user would through the player's own commands. The game's statics are cleared
/// first, so each test starts a new process in all but name.
/// </summary>
public sealed class TestGame : IDisposable
{
    static readonly string[] Statics = {
        "User.instance_", "LevelController.instance_", "UIBox._topUI", "UIBox._boxes",
        "BaseBattleItem._uiParent", "UIData._callbacks", "ServerTime._instance" };

    readonly TextWriter _out;
    readonly StringWriter _log = new StringWriter();
    public readonly string Home;

    /// <summary>Starts the game; a home of an earlier game gives its saved profile back.</summary>
    public TestGame(string home = null)
    {
        Home = home ?? Directory.CreateTempSubdirectory("game-test").FullName;
        Environment.SetEnvironmentVariable("HOME", Home);
        foreach (string name in Statics)
        {
            string[] parts = name.Split('.');
            typeof(User).Assembly.GetType(parts[0])
                .GetField(parts[1], BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        }
        // The store's events and the cheat check outlive a game: listeners of the last one go too.
        foreach (FieldInfo field in typeof(Soomla.Store.StoreEvents).GetFields(BindingFlags.Static | BindingFlags.Public))
        {
            field.SetValue(null, null);
        }
        typeof(MTUnity.MTCheat).GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        Engine.Reset();
        _out = Console.Out;
        Console.SetOut(_log);
        GameScene.Build(Path.Combine(AppContext.BaseDirectory, "Config"));
        Engine.RunFrame(Program.Frame);
    }

    /// <summary>Everything logged so far: Debug lines and tracker events.</summary>
    public string Log
    {
        get { return _log.ToString(); }
    }

    public void Wait(float seconds)
    {
        Program.Wait(seconds);
    }

    /// <summary>Runs frames until the condition holds; false when it never did within the time.</summary>
    public bool WaitUntil(Func<bool> condition, float seconds)
    {
        for (float t = 0; t < seconds; t += Program.Frame)
        {
            if (condition())
            {
                return true;
            }
            Engine.RunFrame(Program.Frame);
        }
        return condition();
    }

    public void Run(string command)
    {
        Program.Run(command);
    }

    /// <summary>Clicks an active button as the player's click command does; fails when there is none.</summary>
    public void Click(string name)
    {
        Assert.True(Program.Click(name), "no active, interactable button " + name);
        Engine.RunFrame(Program.Frame);
    }

    /// <summary>What the screen command prints: each active Text by its object path.</summary>
    public Dictionary<string, string> Screen()
    {
        var texts = new Dictionary<string, string>();
        foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>())
        {
            if (t.isActiveAndEnabled)
            {
                texts[Program.PathOf(t.transform)] = t.text;
            }
        }
        return texts;
    }

    /// <summary>The text at a path ending so, or null when no active text is there.</summary>
    public string Text(string pathEnd)
    {
        foreach (var pair in Screen())
        {
            if (pair.Key.EndsWith(pathEnd))
            {
                return pair.Value;
            }
        }
        return null;
    }

    public bool IsActive(string name)
    {
        return GameObject.Find(name) != null;
    }

    /// <summary>Quits as a user would: pause and quit messages, as the player's quit command.</summary>
    public void Quit()
    {
        Engine.Quit();
    }

    public void Dispose()
    {
        Console.SetOut(_out);
        Engine.Reset();
    }
}
