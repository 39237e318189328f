using System;
using System.IO;
using GameSparks;
using Host;
using UnityEngine;
using XInputDotNetPure;
using Xunit;

// The tests share the engine's static state, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test: a fresh engine with the host's scenes, a fresh saved-prefs file and
/// server, and the game's static state as at a program start.
/// </summary>
public abstract class GameTest : IDisposable
{
    /// <summary>What the floor's friction takes from a runner's speed in one physics step.</summary>
    protected const float StepFriction = 0.6f * 9.81f * 0.02f;

    protected readonly string prefsPath = Path.Combine(Path.GetTempPath(), "runner-" + Guid.NewGuid() + ".prefs");

    protected GameTest()
    {
        Engine.Reset();
        GameSparksStandIn.Reset();
        GamePad.SetVibration(PlayerIndex.One, 0f, 0f);
        Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", prefsPath);
        UnityEngine.Random.InitState(7);
        UIScreen.currentLevel = -1;
        WinScreen.cheater = false;
        WinScreen.shootCannon = true;
        PauseScreen.mainMenu = false;
        NameSelectScreen.name = null;
        Tar.tar = false;
        Scenes.Register();
    }

    public void Dispose()
    {
        File.Delete(prefsPath);
    }

    protected static void Frames(int count)
    {
        Program.Frames(count);
    }

    protected static void Wait(float seconds)
    {
        Program.Run("wait " + seconds.ToString(System.Globalization.CultureInfo.InvariantCulture));
    }

    protected static void Press(string name)
    {
        Program.Run("press " + name);
    }

    protected static void Click(string method, object argument = null)
    {
        Program.Click(method, argument == null ? "" : argument.ToString());
    }

    protected static UIScreen Top
    {
        get { return Program.TopScreen(); }
    }

    /// <summary>The menu scene with the main menu on top (the intro skipped).</summary>
    protected static void ToMenu()
    {
        Application.LoadLevel(0);
        Frames(2);
        ScreenManager.instance.Push<MainMenuScreen>();
        Frames(1);
    }

    /// <summary>
    /// Starts a level from the main menu as a player would and passes its spawn tutorial, so the
    /// runner is in control with time running.
    /// </summary>
    protected static void Play(int level, string name = "Ana")
    {
        ToMenu();
        Click("OnPlayButton", level);
        Click("OnNameEntered", name);
        Frames(1);
        Wait(2.1f);
        if (level == 0)
        {
            Input.SetAxis("Horizontal", 1f);
            Frames(1);
            Input.SetAxis("Horizontal", 0f);
        }
        else
        {
            Press("Jump");
        }
        Frames(2);
    }

    /// <summary>Adds objects to the loaded scene as its scene file would: fields set before Awake.</summary>
    protected static void Build(Action build)
    {
        Engine.Build(() =>
        {
            build();
            Blanks.FillAll();
        });
    }
}
