/*
 * Drives the menu flow through the GameTest harness: the intro bumpers, the radio that starts once
 * the main menu is up, the main menu's buttons and selection, the modes screen and its saved
 * unlocks, the leaderboards, and the saved progress values. The tests read and set the non-public
 * mode flags of the Screens singleton by reflection. They also write prefs before screens are
 * pushed or frames pass, so the screens act on the new values. Several checks call
 * PlayerPrefs.Unload before reading prefs back, so what they compare is the saved state rather
 * than the values just set.
 */
using System.Linq;
using System.Reflection;
using GameSparks;
using GameSparks.Api.Requests;
using Host;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    /// <summary>
    /// The five modes that ExclusiveModesClearEachOtherButNotTheRest expects to clear one another;
    /// hardMode and michealBay are switched on beside them there to show that they are left alone.
    /// </summary>
    static readonly string[] group = { "mechMode", "starMode", "randomMode", "oldTimey", "morinMode" };

    /// <summary>
    /// Reads a non-public instance field of the Screens singleton by name. A wrong name makes
    /// GetField return null and the call throw, and a non-bool field fails the cast.
    /// </summary>
    static bool Mode(string name)
    {
        return (bool)typeof(Screens).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Screens.instance);
    }

    /// <summary>
    /// Writes such a field, so a test can set up mode combinations directly instead of clicking
    /// through the modes screen and its lock checks.
    /// </summary>
    static void SetMode(string name, bool on)
    {
        typeof(Screens).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(Screens.instance, on);
    }

    /// <summary>
    /// Reads a public field of any object as a GameObject; the tests use it for the modes screen's
    /// lock and check icons, which are named in the test data.
    /// </summary>
    static GameObject Field(object owner, string name)
    {
        return (GameObject)owner.GetType().GetField(name).GetValue(owner);
    }

    /// <summary>
    /// Returns the name of the clip the radio's source is playing, or off when it is silent, so a
    /// test can compare a single string.
    /// </summary>
    static string Radio()
    {
        AudioSource source = AudioManager.instance.audioSource;
        return source.isPlaying ? source.clip.name : "off";
    }

    /// <summary>The main menu reached through BumperRadical, whose leaving starts the radio.</summary>
    static void ToRadio()
    {
        Application.LoadLevel(0);
        Frames(2);
        // Pushing BumperRadical and then MainMenuScreen skips the timed BRAVITIX bumper that
        // StartAndIntro waits through.
        ScreenManager.instance.Push<BumperRadical>();
        ScreenManager.instance.Push<MainMenuScreen>();
    }

    /// <summary>A restart of the program: nothing kept but the saved prefs file.</summary>
    static void Restart()
    {
        Engine.Reset();
        Scenes.Register();
    }

    [Fact]
    public void StartAndIntro()
    {
        Application.LoadLevel(0);
        Frames(2);
        Assert.IsType<BumperBRAVITIX>(Top);
        // The BRAVITIX bumper must still be on top at 8.4 s and gone by 8.6 s, which pins its
        // length between the two.
        Wait(8.4f);
        Assert.IsType<BumperBRAVITIX>(Top);
        Wait(0.2f);
        Assert.IsType<BumperRadical>(Top);
        // After Jump the Radical bumper is still on top 2.4 s later with the radio off, and the
        // main menu is up by 2.6 s.
        Press("Jump");
        Wait(2.4f);
        Assert.IsType<BumperRadical>(Top);
        Assert.Equal("off", Radio());
        Wait(0.2f);
        Assert.IsType<MainMenuScreen>(Top);
        // The radio must start within 0.6 s of the main menu appearing.
        Wait(0.6f);
        Assert.Equal("Chicken Scratch", Radio());

        // The managers are kept, and a reloaded menu scene's copy gives way to them.
        ScreenManager manager = ScreenManager.instance;
        Application.LoadLevel(0);
        Frames(2);
        // A second Managers object here would mean the reloaded scene's copy had stayed.
        Assert.Single(Object.FindObjectsOfType<Managers>());
        Assert.Same(manager, ScreenManager.instance);
        Assert.IsType<MainMenuScreen>(Top);
    }

    [Fact]
    public void OlderSplashBRAVITIXBumperFadesOnJumpAndLoadsTheNextScene()
    {
        // Builds its own two-scene engine in place of the registered scenes, so scene 0 is a
        // Splash holding only the bumper.
        Engine.Reset();
        Image bumper = null;
        Engine.AddScene("Splash", () =>
        {
            bumper = new GameObject("Bumper").AddComponent<Image>();
            bumper.gameObject.AddComponent<BRAVITIXBumper>().bumper = bumper;
        });
        Engine.AddScene("Next", () => { });
        Application.LoadLevel(0);
        Frames(2);
        // One second after Jump the scene is unchanged and the bumper's alpha is part-way, and
        // Next has loaded by 2.1 s.
        Press("Jump");
        Wait(1f);
        Assert.Equal("Splash", Application.loadedLevelName);
        Assert.InRange(bumper.color.a, 0.1f, 0.9f);
        Wait(1.1f);
        Assert.Equal("Next", Application.loadedLevelName);
    }

    [Fact]
    public void RadioBannerAndTrackSwitch()
    {
        ToRadio();
        // At 0.8 s the banner is almost fully shown, and by 3 s its alpha is exactly 0.
        Wait(0.8f);
        AudioManager radio = AudioManager.instance;
        Assert.Equal("Now Playing - Chicken Scratch - by Alex Rivera", radio.nowPlaying.text);
        Assert.True(radio.nowPlaying.color.a > 0.9f);
        Assert.Equal("Chicken Scratch", Radio());
        Wait(2.2f);
        Assert.Equal(0f, radio.nowPlaying.color.a);
        // RightTrack plays the Record Scratch clip at once, and the next track follows 1.1 s later
        // with its own banner.
        Press("RightTrack");
        Assert.Equal("Record Scratch", Radio());
        Wait(1.1f);
        Assert.Equal("Funky Dunk", Radio());
        Assert.Equal("Now Playing - Funky Dunk - by Jordan Vale", radio.nowPlaying.text);
        // The switch ended the first track's chain: its end, at 150.5 s, changes nothing.
        Wait(148f);
        Assert.Equal("Funky Dunk", Radio());
    }

    [Fact]
    public void RadioWrapsBothWaysAndIgnoresPressesWhileTheBannerShowsOrWithinASecond()
    {
        ToRadio();
        // At 1.5 s the banner is still up, so this LeftTrack leaves Chicken Scratch playing.
        Wait(1.5f);
        Press("LeftTrack");
        Assert.Equal("Chicken Scratch", Radio());
        Wait(1.5f);
        // Two LeftTrack presses 0.6 s apart: only one step back is expected, which wraps from the
        // first track to Bad Feelings, so the second press falls within the one-second block.
        Press("LeftTrack");
        Wait(0.6f);
        Press("LeftTrack");
        Wait(0.6f);
        Assert.Equal("Bad Feelings", Radio());
        Assert.Equal("Now Playing - Bad Feelings - by Jordan Vale", AudioManager.instance.nowPlaying.text);
        // With the banner gone, RightTrack from Bad Feelings wraps forward to the first track.
        Wait(2.5f);
        Press("RightTrack");
        Wait(1.1f);
        Assert.Equal("Chicken Scratch", Radio());
    }

    [Fact]
    public void MainMenu()
    {
        ToMenu();
        // Each of these buttons must push some other screen, and Back must return to the main
        // menu.
        foreach (string button in new[] { "OnCheatButton", "OnCreditsButton", "OnLeaderBoardButton" })
        {
            Click(button);
            Assert.IsNotType<MainMenuScreen>(Top);
            Press("Back");
            Assert.IsType<MainMenuScreen>(Top);
        }

        // Moving the selection down scratches at a lower pitch and moves the shake.
        GameObject first = EventSystem.current.currentSelectedGameObject;
        Assert.NotNull(first.GetComponent<ShakingText>());
        GameObject next = Scenes.Obj("Level2Button", Top.transform);
        // The vertical axis is held negative while the selection moves, and that is the case in
        // which the test expects the scratch at pitch 0.8.
        Input.SetAxis("Vertical", -1f);
        EventSystem.current.SetSelectedGameObject(next);
        Frames(1);
        Assert.Null(first.GetComponent<ShakingText>());
        Assert.NotNull(next.GetComponent<ShakingText>());
        Assert.Contains(Object.FindObjectsOfType<SFX2D>(), s => s.GetComponent<AudioSource>().clip.name == "Record Scratch" && s.GetComponent<AudioSource>().pitch == 0.8f);
        Input.SetAxis("Vertical", 0f);

        // The extra argument is passed to the handler, and with 2 the game later loads Level2.
        Click("OnPlayButton", 2);
        Assert.IsType<NameSelectScreen>(Top);
        string player = GameSparksStandIn.currentPlayer;
        // An empty name keeps the name screen on top and leaves the current player as it was.
        Click("OnNameEntered", "");
        Assert.IsType<NameSelectScreen>(Top);
        Assert.Equal(player, GameSparksStandIn.currentPlayer);
        Click("OnNameEntered", "Bo");
        Assert.IsType<GameScreen>(Top);
        // The level's scene name is checked one frame after the game screen is pushed.
        Frames(1);
        Assert.Equal("Level2", Application.loadedLevelName);
        Assert.Equal("Bo", GameSparksStandIn.currentPlayer);
    }

    [Fact]
    public void ModesScreen()
    {
        ToMenu();
        Click("OnCheatButton");
        CheatScreen modes = (CheatScreen)Top;
        // Before any unlock, clicking ASCII leaves its mode off and all eleven lock icons show.
        Click("OnAsciButton");
        Assert.False(Screens.instance.asciMode);
        string[] locks = { "lockAsci", "lockMidas", "lockMech", "lockHard", "lockStar", "lockRandom", "lockSpeed", "lockJump", "lockBoost", "lock1899", "lockCoop" };
        Assert.All(locks, l => Assert.True(Field(modes, l).activeSelf));

        // F1 saves every unlock; the locks hide on the same visit.
        Press("F1");
        Frames(1);
        Assert.All(locks, l => Assert.False(Field(modes, l).activeSelf));
        // Once unlocked, the button toggles the mode and its check icon on and then off.
        Click("OnAsciButton");
        Assert.True(Screens.instance.asciMode);
        Assert.True(modes.checkAsci.activeSelf);
        Click("OnAsciButton");
        Assert.False(modes.checkAsci.activeSelf);
        // Read back after Unload: the four level bests and LevelComplete are saved as 4, and the
        // other four unlock keys as 1.
        PlayerPrefs.Unload();
        Assert.Equal(new[] { 4, 4, 4, 4, 4, 1, 1, 1, 1 },
            new[] { "Level0", "Level1", "Level2", "Level3", "LevelComplete", "La Star", "Random", "ShadowFound", "WarpZone1" }.Select(k => PlayerPrefs.GetInt(k)));
        Press("Back");
        Assert.IsType<MainMenuScreen>(Top);
    }

    // Level0-2 hold a best of 1 each, so the roller rows unlock when Level3 brings the sum to 4, 8, 12, 16.
    [Theory]
    [InlineData("OnAsciButton", "asciMode", "Level3", 0, 1, "lockAsci", "checkAsci")]
    [InlineData("OnMidasButton", "midasMode", "Level3", 4, 5, "lockMidas", "checkMidas")]
    [InlineData("OnMechButton", "mechMode", "Level3", 8, 9, "lockMech", "checkMech")]
    [InlineData("OnHardcoreButton", "hardMode", "Level3", 12, 13, "lockHard", "checkHard")]
    [InlineData("OnSpeedButton", "speedMode", "LevelComplete", 0, 1, "lockSpeed", "checkSpeed")]
    [InlineData("OnJumpButton", "jumpMode", "LevelComplete", 1, 2, "lockJump", "checkJump")]
    [InlineData("OnBoostButton", "boostMode", "LevelComplete", 2, 3, "lockBoost", "checkBoost")]
    [InlineData("On1899Button", "oldTimey", "LevelComplete", 3, 4, "lock1899", "check1899")]
    [InlineData("OnStarButton", "starMode", "La Star", 2, 1, "lockStar", "checkStar")]
    [InlineData("OnRandomButton", "randomMode", "Random", 2, 1, "lockRandom", "checkRandom")]
    [InlineData("OnCoopButton", "coopMode", "ShadowFound", 0, 1, "lockCoop", "checkCoop")]
    [InlineData("OnMichealBay", "michealBay", null, 0, 0, null, "checkMichealBay")]
    [InlineData("OnTinyTim", "morinMode", null, 0, 0, null, "checkTinyTim")]
    public void ModeTogglesOnlyOnceItsSavedUnlockIsReached(string button, string mode, string key, int locked, int unlocked, string lockIcon, string check)
    {
        // Level0-2 are given bests of 1 before the menu opens. For each keyed row the key is saved
        // at its locked value, and the click must do nothing while the lock shows. The unlocked
        // value is then saved, and the lock must be gone a frame later without leaving the screen.
        // For the Level3 rows, 0 makes a sum of 3, so ASCII stays locked, and 1 makes 4. The
        // LevelComplete rows unlock at 1 to 4. La Star and Random treat 2 as locked and 1 as
        // unlocked.
        PlayerPrefs.SetInt("Level0", 1);
        PlayerPrefs.SetInt("Level1", 1);
        PlayerPrefs.SetInt("Level2", 1);
        ToMenu();
        Click("OnCheatButton");
        CheatScreen modes = (CheatScreen)Top;
        if (key != null)
        {
            PlayerPrefs.SetInt(key, locked);
            Frames(1);
            Click(button);
            Assert.False(Mode(mode));
            Assert.True(Field(modes, lockIcon).activeSelf);
            PlayerPrefs.SetInt(key, unlocked);
            Frames(1);
            Assert.False(Field(modes, lockIcon).activeSelf);
        }
        // Rows without a key have no lock, so their first click turns the mode on.
        Click(button);
        Assert.True(Mode(mode));
        Assert.True(Field(modes, check).activeSelf);
    }

    [Theory]
    [InlineData("OnMechButton", "mechMode")]
    [InlineData("OnStarButton", "starMode")]
    [InlineData("OnRandomButton", "randomMode")]
    [InlineData("On1899Button", "oldTimey")]
    [InlineData("OnTinyTim", "morinMode")]
    public void ExclusiveModesClearEachOtherButNotTheRest(string button, string mode)
    {
        ToMenu();
        Click("OnCheatButton");
        // F1 unlocks everything, so no lock blocks the button under test.
        Press("F1");
        Frames(1);
        // Every exclusive mode and the two others are switched on first. One click must leave only
        // the clicked mode on within the group, and a second click turns it off.
        foreach (string other in group.Concat(new[] { "hardMode", "michealBay" }))
        {
            SetMode(other, true);
        }
        Click(button);
        Assert.All(group, m => Assert.Equal(m == mode, Mode(m)));
        Assert.True(Mode("hardMode") && Mode("michealBay"));
        Click(button);
        Assert.False(Mode(mode));
    }

    [Fact]
    public void LeaderboardsFromTheMenu()
    {
        // Three scores are posted before the menu opens. The time is in milliseconds and shows as
        // seconds with three decimals, so 12345 becomes 12.345.
        foreach (var post in new[] { ("Bo", 20000L, "level1"), ("Ana", 12345L, "level1"), ("Cy", 61500L, "level2") })
        {
            new DeviceAuthenticationRequest().SetDisplayName(post.Item1).Send(r => { });
            new LogEventRequest_postTime().Set_time(post.Item2).Set_level(post.Item3).Send(r => { });
        }
        ToMenu();
        Click("OnLeaderBoardButton");
        // The board is opened, left and opened again, so the rows are checked on a second visit.
        Press("Back");
        Click("OnLeaderBoardButton");
        LeaderBoardScreen boards = (LeaderBoardScreen)Top;
        // Joins the rank, name and time of every score row under the template's parent.
        string Rows(GameObject template)
        {
            return string.Join(" | ", template.transform.parent.GetComponentsInChildren<ScorePreFab>()
                .Select(s => s.rank.text + " " + s.name.text + " " + s.time.text));
        }
        // level1 rows are ordered by time ascending, the level2 board holds its single score, and
        // the third board is empty.
        Assert.Equal("1. Ana 12.345 | 2. Bo 20.000", Rows(boards.scorePrefab));
        Assert.Equal("1. Cy 61.500", Rows(boards.scorePrefab2));
        Assert.Equal("", Rows(boards.scorePrefab3));
    }

    [Fact]
    public void SavedProgressSurvivesARestart()
    {
        Play(1);
        Build(() => Scenes.Box("ShadowDiana", new Vector3(0f, 1f, 30f), new Vector3(6f, 4f, 2f), true).AddComponent<ShadowDiana>());
        // As after 21 kills in a row and the three stars killed in order.
        UIManager.instance.combo = 21;
        UIManager.instance.comboTimer = 1f;
        Screens.instance.star1Killed = Screens.instance.star2Killed = Screens.instance.star3Killed = true;
        // Eighteen seconds on, the run has ended on the win screen.
        Wait(18f);
        Assert.IsType<WinScreen>(Top);

        Restart();
        // After a restart, level 2 with a warp zone 15 ahead has loaded Level5 within 2.5 s.
        Play(2);
        Build(() => Scenes.Box("WarpZone", new Vector3(0f, 1f, 15f), new Vector3(6f, 4f, 2f), true).AddComponent<WarpZone>());
        Wait(2.5f);
        Assert.Equal("Level5", Application.loadedLevelName);

        Restart();
        // After a second restart the prefs still hold values from both runs: Level1's best of 4,
        // LevelComplete 2, and the four unlock keys at 1.
        Assert.Equal(new[] { 4, 2, 1, 1, 1, 1 },
            new[] { "Level1", "LevelComplete", "La Star", "Random", "ShadowFound", "WarpZone1" }.Select(k => PlayerPrefs.GetInt(k)));
    }

    // Each level's best only rises and LevelComplete never falls; both are saved at once.
    [Theory]
    [InlineData(0, 3, 2, 2, 3, 2)]
    [InlineData(1, 1, 0, 4, 4, 2)]
    [InlineData(2, 4, 4, 3, 4, 4)]
    [InlineData(3, 0, 3, 1, 1, 4)]
    public void LevelBestsAndLevelCompleteAreOnlyEverRaised(int level, int best, int complete, int collected, int newBest, int newComplete)
    {
        // Each row saves a best and LevelComplete, calls UpdateLevelN with the number collected,
        // and reads both back after Unload. Level 1 with best 1 and 4 collected rises to 4, while
        // LevelComplete goes from 0 to 2. Level 3 with best 0 and 1 collected rises to 1, while
        // LevelComplete goes from 3 to 4. In every row LevelComplete ends as the larger of its
        // saved value and the level number plus one.
        ToMenu();
        PlayerPrefs.SetInt("Level" + level, best);
        PlayerPrefs.SetInt("LevelComplete", complete);
        typeof(Screens).GetMethod("UpdateLevel" + level).Invoke(Screens.instance, new object[] { collected });
        PlayerPrefs.Unload();
        Assert.Equal(newBest, PlayerPrefs.GetInt("Level" + level));
        Assert.Equal(newComplete, PlayerPrefs.GetInt("LevelComplete"));
    }

    [Theory]
    [InlineData(20, false, 0)]
    [InlineData(21, false, 1)]
    [InlineData(21, true, 1)]
    public void RandomIsUnlockedByAComboAbove20(int combo, bool tinyTim, int unlocked)
    {
        // A combo of 20 leaves Random at 0 and 21 saves it as 1, whether morinMode is on or off.
        Play(1);
        Screens.instance.morinMode = tinyTim;
        UIManager.instance.combo = combo;
        UIManager.instance.comboTimer = 1f;
        Frames(2);
        Assert.Equal(unlocked, PlayerPrefs.GetInt("Random"));
    }
}
