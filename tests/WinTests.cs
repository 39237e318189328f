using System.Linq;
using GameSparks;
using GameSparks.Api.Requests;
using UnityEngine;
using Xunit;

public class WinTests : GameTest
{
    [Fact]
    public void LevelWin()
    {
        Play(1);
        Until(() => Top is WinScreen);
        WinScreen win = (WinScreen)Top;
        UIManager ui = UIManager.instance;
        Assert.False(WinScreen.cheater);
        // Posted in the frame LevelEnd is reached, whose Update still adds that frame to the total.
        Assert.InRange(GameSparksStandIn.times["level1"].Single(e => e.Key == "Ana").Value, ui.totalTime * 1000 - 21, ui.totalTime * 1000);
        Assert.Equal("SSS", win.rankLetter);
        Assert.Equal(4, PlayerPrefs.GetInt("Level1"));
        Assert.Equal(2, PlayerPrefs.GetInt("LevelComplete"));

        Until(() => win.buttons.activeSelf);
        // The camera sweeps past the player while time is frozen.
        Vector3 camera = Camera.main.transform.position;
        Wait(0.5f);
        Assert.True(Vector3.Distance(camera, Camera.main.transform.position) > 0.1f);
        Assert.Equal(5, GameObject.Find("Shutter").GetComponent<Animator>().triggers.Count(t => t == "Snap"));
        string[] stats = { win.cassettesCollected.text, win.enemiesEliminated.text, win.maxCombo.text, win.golden.text, win.timeLeft.text, win.totalTime.text, win.rank.text };
        Assert.Equal(new[] { "5", "0", "0", "4/4", GameManager.instance.timeLeft.ToString("00.00"), ui.totalTime.ToString("00.00"), "SSS" }, stats);
        Assert.All(GameManager.instance.cannons.GetComponentsInChildren<Cannon>(), c => Assert.True(c.fireworks.isPlaying));
        Assert.All(win.GetComponentsInChildren<HornShoot>(), h => Assert.True(h.GetComponent<ParticleSystem>().isPlaying));
        Assert.Single(Confetti(win));

        Click("OnNext");
        Assert.IsType<LeaderBoard1Screen>(Top);
        Assert.Empty(Confetti(win));
    }

    [Fact]
    public void LevelLeaderboards()
    {
        Seed(1, 12, 16000);
        Play(1);
        Until(() => Top is WinScreen);
        long time = GameSparksStandIn.times["level1"].Single(e => e.Key == "Ana").Value;
        Until(() => ((WinScreen)Top).buttons.activeSelf);
        Click("OnNext");
        UIScreen board = Assert.IsType<LeaderBoard1Screen>(Top);
        ScorePreFab[] rows = board.GetComponentsInChildren<ScorePreFab>();
        Assert.Equal("1. 2.* 3. 4. 5. 6. 7. 8. 9. winner*", Rows(board));
        Assert.Equal(new[] { "2.", "Ana", (time / 1000f).ToString("00.000") }, new[] { rows[1].rank.text, rows[1].name.text, rows[1].time.text });
        Assert.Equal("P0", rows[0].name.text);

        Press("Jump");
        Wait(1.1f);
        Assert.Equal("Level2", Application.loadedLevelName);
        Assert.IsType<TutorialBar>(Top);
    }

    // Next after levels 0 and 4 (4 is the last: currentLevel 5 is past 4, so the menu), Restart
    // and Menu; a loaded level shows its spawn tutorial with the player back at the start.
    [Theory]
    [InlineData(0, "OnNext", "Level1", "TutorialBar")]
    [InlineData(4, "OnNext", "Level4", "MainMenuScreen")]
    [InlineData(2, "OnRestart", "Level2", "TutorialBar")]
    [InlineData(2, "OnMenu", "Level2", "MainMenuScreen")]
    public void WinButtons(int level, string button, string scene, string screen)
    {
        Begin(level);
        GameScreen.StageWin();
        Until(() => ((WinScreen)Top).buttons.activeSelf);
        Click(button);
        Wait(1.1f);
        Assert.Equal(scene, Application.loadedLevelName);
        Assert.Equal(screen, Top.GetType().Name);
        Assert.Equal(screen == "TutorialBar", GameManager.instance.player.transform.position.z < 1f);
    }

    // RankCalculation: score = time - (cassettes x 0.1 + golden x 10 + time left + max combo), here
    // time - 50; bands of 10 above the threshold of the switch's case (currentLevel, one past the
    // level finished). Thresholds: level one 10, two 20, three 30.
    [Theory]
    [InlineData(0, 10f, "SSS")]
    [InlineData(0, 10.5f, "SS")]
    [InlineData(0, 20f, "SS")]
    [InlineData(0, 30f, "S")]
    [InlineData(0, 40f, "AAA")]
    [InlineData(0, 50f, "AA")]
    [InlineData(0, 60f, "A")]
    [InlineData(0, 60.5f, "B")]
    [InlineData(1, 20f, "SSS")]
    [InlineData(1, 20.5f, "SS")]
    [InlineData(2, 30f, "SSS")]
    [InlineData(2, 30.5f, "SS")]
    [InlineData(3, 999f, "SSS")]
    [InlineData(4, 0f, "B")]
    [InlineData(5, 30f, "SSS")]
    [InlineData(5, 30.5f, "SS")]
    public void RankBands(int level, float score, string letter)
    {
        Begin(level);
        UIManager ui = UIManager.instance;
        ui.levelOneSSSRank = 10f;
        ui.levelTwoSSSRank = 20f;
        ui.levelThreeSSSRank = 30f;
        ui.endScore["Cassettes"] = 50;
        ui.endScore["Golden"] = 2;
        ui.endScore["Max Combo"] = 15;
        GameManager.instance.timeLeft = 10f;
        ui.totalTime = score + 50f;
        ScreenManager.instance.GetComponentInChildren<WinScreen>(true).rankLetter = "B";
        GameScreen.StageWin();
        Assert.Equal(letter, ((WinScreen)Top).rankLetter);
    }

    // Screens.UpdateLevel0..3: the golden best and LevelComplete are raised, never lowered.
    [Theory]
    [InlineData(0, 3, 2, 0, 3, 1)]
    [InlineData(0, 1, 2, 5, 2, 5)]
    [InlineData(1, 3, 2, 1, 3, 2)]
    [InlineData(1, 1, 2, 5, 2, 5)]
    [InlineData(2, 3, 2, 2, 3, 3)]
    [InlineData(2, 1, 2, 5, 2, 5)]
    [InlineData(3, 3, 2, 3, 3, 4)]
    [InlineData(3, 1, 2, 5, 2, 5)]
    public void LevelBestsOnlyRaised(int level, int golden, int best, int complete, int bestAfter, int completeAfter)
    {
        PlayerPrefs.SetInt("Level" + level, best);
        PlayerPrefs.SetInt("LevelComplete", complete);
        Begin(level);
        UIManager.instance.endScore["Golden"] = golden;
        GameScreen.StageWin();
        Assert.Equal(bestAfter, PlayerPrefs.GetInt("Level" + level));
        Assert.Equal(completeAfter, PlayerPrefs.GetInt("LevelComplete"));
    }

    // The level boards' rows ("*" marked by ScaleUpAndColor) with Ana at 500 s behind `faster`
    // players: in the top 9 (and the winner row), a cheater (not posted; the cheat row), found
    // below the top 9, or beyond the top 100 (no row); then Jump fades into the next level.
    [Theory]
    [InlineData(1, 2, "jump", "1. 2. cheat*")]
    [InlineData(1, 2, "", "1. 2. 3.* winner*")]
    [InlineData(1, 10, "", "1. 2. 3. 4. 5. 6. 7. 8. 9. 11.*")]
    [InlineData(1, 100, "", "1. 2. 3. 4. 5. 6. 7. 8. 9.")]
    [InlineData(2, 2, "boost", "1. 2. cheat*")]
    [InlineData(2, 2, "", "1. 2. 3.* winner*")]
    [InlineData(2, 10, "", "1. 2. 3. 4. 5. 6. 7. 8. 9. 11.*")]
    [InlineData(2, 100, "", "1. 2. 3. 4. 5. 6. 7. 8. 9.")]
    [InlineData(3, 2, "speed", "1. 2. cheat*")]
    [InlineData(3, 2, "", "1. 2. 3.* winner*")]
    [InlineData(3, 10, "", "1. 2. 3. 4. 5. 6. 7. 8. 9. 11.*")]
    [InlineData(3, 100, "", "1. 2. 3. 4. 5. 6. 7. 8. 9.")]
    public void LeaderboardRows(int level, int faster, string mode, string rows)
    {
        Seed(level, faster, 1000);
        Begin(level);
        Screens.instance.jumpMode = mode == "jump";
        Screens.instance.boostMode = mode == "boost";
        Screens.instance.speedMode = mode == "speed";
        UIManager.instance.totalTime = 500f;
        GameScreen.StageWin();
        Click("OnNext");
        Assert.Equal("LeaderBoard" + level + "Screen", Top.GetType().Name);
        Assert.Equal(rows, Rows(Top));

        Press("Jump");
        Wait(1.1f);
        Assert.Equal("Level" + (level + 1), Application.loadedLevelName);
        Assert.IsType<TutorialBar>(Top);
    }

    // The level started from the menu as a player would, frozen behind its spawn tutorial.
    static void Begin(int level)
    {
        ToMenu();
        Click("OnPlayButton", level);
        Click("OnNameEntered", "Ana");
        Frames(2);
    }

    static void Until(System.Func<bool> done)
    {
        for (int i = 0; i < 2000 && !done(); i++)
        {
            Frames(1);
        }
    }

    // Other players post their times through the server, as their games would: P0 the fastest.
    static void Seed(int level, int players, long fastest)
    {
        for (int i = 0; i < players; i++)
        {
            new DeviceAuthenticationRequest().SetDisplayName("P" + i).Send(null);
            new LogEventRequest_postTime().Set_time(fastest + i * 1000).Set_level("level" + level).Send(null);
        }
    }

    static string Rows(UIScreen board)
    {
        return string.Join(" ", board.GetComponentsInChildren<ScorePreFab>().Select(r =>
            (r.cheater.activeSelf ? "cheat" : r.winner.activeSelf ? "winner" : r.rank.text) + (r.GetComponent<ScaleUpAndColor>() != null ? "*" : "")));
    }

    static Transform[] Confetti(WinScreen win)
    {
        return win.rankGraphic.Cast<Transform>().Where(t => t.name == "ConfettiPrefab(Clone)").ToArray();
    }
}
