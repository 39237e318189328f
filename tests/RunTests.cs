/*
 * Plays level runs through the GameTest harness and checks the runner's movement, the boost bar
 * and ground pound, the confidence stages and clock, the tutorial pop-ups and the pickups. The
 * static properties look up the GameManager and UIManager singletons and the player each time they
 * are read, so they follow whichever level the current test has loaded. Most tests call Play(1),
 * set a singleton's fields or an input axis directly, run frames or seconds, and compare numbers.
 * Speeds are compared after subtracting StepFriction. Several tests end with NoErrors, which fails
 * on any error the engine caught outside GameScreen.OnPush.
 */
using System;
using Host;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using XInputDotNetPure;
using Xunit;
using Object = UnityEngine.Object;
using State = GameManager.State;

/// <summary>The level start, running, boost and pound, confidence and clock, pickups.</summary>
public class RunTests : GameTest
{
    static GameManager Game
    {
        get { return GameManager.instance; }
    }

    static UIManager Hud
    {
        get { return UIManager.instance; }
    }

    static Transform Runner
    {
        get { return Game.player.transform; }
    }

    static PlayerMovement Move
    {
        get { return Runner.GetComponent<PlayerMovement>(); }
    }

    /// <summary>
    /// The runner's forward speed is its rigidbody's z velocity.
    /// </summary>
    static float Speed
    {
        get { return Runner.GetComponent<Rigidbody>().velocity.z; }
    }

    static void RunTo(float z)
    {
        // Steps one frame at a time until the runner passes z, giving up after 1000 frames so a
        // stalled runner ends the loop.
        for (int i = 0; i < 1000 && Runner.position.z < z; i++)
        {
            Frames(1);
        }
    }

    static float Peak(float seconds)
    {
        float peak = 0f;
        // Counts 50 frames per second of the argument, so Peak(1f) runs 50 frames, and keeps the
        // highest y seen.
        for (int i = 0; i < seconds * 50f; i++)
        {
            Frames(1);
            peak = Mathf.Max(peak, Runner.position.y);
        }
        return peak;
    }

    static bool Feed(string text)
    {
        // True when the Text of any PopUp shows exactly this text.
        return Array.Exists(Object.FindObjectsOfType<PopUp>(), p => p.GetComponent<Text>().text == text);
    }

    static bool Sounds(params AudioClip[] clips)
    {
        // Looks only for clips[0] among audio sources that are playing.
        return Array.Exists(Object.FindObjectsOfType<AudioSource>(), s => s.isPlaying && s.clip == clips[0]);
    }

    static float Pad()
    {
        // Returns the left motor's vibration for the first pad; the right value is not used.
        GamePad.GetVibration(PlayerIndex.One, out float left, out float right);
        return left;
    }

    /// <summary>What the engine caught, but the menu's GameScreen.OnPush (no GameManager there), must be nothing.</summary>
    static void NoErrors()
    {
        Assert.Empty(Engine.errors.FindAll(e => !e.StackTrace.Contains("GameScreen.OnPush")));
    }

    /// <summary>A tutorial's input: a button or key press, or an axis ("Boost -1") set for two frames.</summary>
    static void Give(string input)
    {
        // Two words mean an axis and a value, parsed with the invariant culture so "-1" reads the
        // same in any locale; the axis is held for two frames and then zeroed. Anything else is a
        // single press followed by one frame.
        string[] words = input.Split(' ');
        if (words.Length == 2)
        {
            Input.SetAxis(words[0], float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture));
            Frames(2);
            Input.SetAxis(words[0], 0f);
        }
        else
        {
            Press(input);
            Frames(1);
        }
    }

    [Fact]
    public void LevelStartAndTutorials()
    {
        ToMenu();
        // The star fade is switched on before play, so the test can see that starting the level
        // turns it off.
        ScreenManager.instance.GetComponentInChildren<StarFade>(true).gameObject.SetActive(true);
        // The 0 picks Level0, which opens on the movement tutorial.
        Click("OnPlayButton", 0);
        Click("OnNameEntered", "Ana");
        Frames(1);
        Assert.Equal("Level0", Application.loadedLevelName);
        Assert.IsType<TutorialMovement>(Top);
        // While the tutorial is up, time is almost stopped, control is off and the audio snapshot
        // is NoSFX.
        Assert.True(Time.timeScale < 0.001f && !Game.allowedToControl);
        Assert.False(ScreenManager.instance.GetComponentInChildren<StarFade>(true).gameObject.activeSelf);
        Assert.True(Sounds(AudioManager.instance.moveTutorial));
        Assert.Contains("snapshot: NoSFX", Program.State());
        // An input given straight away leaves the tutorial up. After 2 s the same input closes it
        // and restores time scale 1, control and the Normal snapshot.
        Give("Horizontal 1");
        Assert.IsType<TutorialMovement>(Top);
        Wait(2f);
        Give("Horizontal 1");
        Assert.IsType<GameScreen>(Top);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Game.allowedToControl);
        Assert.Contains("snapshot: Normal", Program.State());
        // Ten frames later the runner has moved past z 3.
        Frames(10);
        Assert.True(Runner.position.z > 3f);
        NoErrors();
    }

    [Theory]
    [InlineData(PopScreenTutorial.Type.movement, typeof(TutorialMovement), "Horizontal -1", true)]
    [InlineData(PopScreenTutorial.Type.enemies, typeof(TutorialEnemies), "LeftControl", true)]
    [InlineData(PopScreenTutorial.Type.enemies, typeof(TutorialEnemies), "Boost -1", false)]
    [InlineData(PopScreenTutorial.Type.cassettes, typeof(TutorialCassette), "Jump", true)]
    [InlineData(PopScreenTutorial.Type.groundPound, typeof(TutorialGroundPound), "LeftShift", true)]
    [InlineData(PopScreenTutorial.Type.groundPound, typeof(TutorialGroundPound), "Boost 1", false)]
    [InlineData(PopScreenTutorial.Type.tar, typeof(TutorialTar), "Jump", true)]
    [InlineData(PopScreenTutorial.Type.meteor, typeof(TutorialMeteor), "Jump", true)]
    [InlineData(PopScreenTutorial.Type.time, typeof(TutorialTime), "Jump", true)]
    [InlineData(PopScreenTutorial.Type.golden, typeof(TutorialGolden), "Jump", true)]
    [InlineData(PopScreenTutorial.Type.bar, typeof(TutorialBar), "Jump", true)]
    public void EachTutorialPushesItsScreenAndItsInputPopsIt(PopScreenTutorial.Type type, Type screen, string input, bool waits2s)
    {
        // A trigger box at the runner's position pushes the tutorial screen on the next frame. The
        // first input, given at 1 s, closes it only in rows where waits2s is false, which are the
        // two Boost axis rows. A second input 1.1 s later must close it in every row.
        Play(1);
        Vector3 at = Runner.position;
        Build(() => Scenes.Box("Tutorial", at, new Vector3(4f, 4f, 4f), true).AddComponent<PopScreenTutorial>().selected = type);
        Frames(1);
        Assert.IsType(screen, Top);
        Assert.True(Time.timeScale < 0.001f && !Game.allowedToControl);
        Wait(1f);
        Give(input);
        Assert.Equal(waits2s, Top.GetType() == screen);
        Wait(1.1f);
        Give(input);
        Assert.IsType<GameScreen>(Top);
        Assert.True(Time.timeScale == 1f && Game.allowedToControl);
    }

    [Fact]
    public void Running()
    {
        Play(1);
        // After five frames the forward speed is the base 36 less StepFriction.
        Frames(5);
        Assert.Equal(36f - StepFriction, Speed, 3);
        Input.SetAxis("Horizontal", 1f);
        Wait(0.5f);
        Input.SetAxis("Horizontal", 0f);
        Assert.True(Runner.position.x > 1f);
        // The jump must peak between 3.5 and 4.5 in y.
        Press("Jump");
        Assert.InRange(Peak(1f), 3.5f, 4.5f);
        // The camera stays up to 5 behind the runner, between x 0.5 and the runner's x, with a
        // field of view of 100 to 130, saturation 10 and a depth texture.
        Camera cam = Camera.main;
        Assert.InRange(cam.transform.position.z, Runner.position.z - 5f, Runner.position.z);
        Assert.InRange(cam.transform.position.x, 0.5f, Runner.position.x);
        Assert.InRange(cam.fieldOfView, 100f, 130f);
        Assert.Equal(10f, cam.GetComponent<ColorCorrectionCurves>().saturation);
        Assert.Equal(DepthTextureMode.Depth, cam.depthTextureMode);

        // At 100 frames a second, a jump pressed on a frame with no physics step jumps all the same.
        Wait(1f);
        Vector3 at = Runner.position;
        Input.Press("Jump");
        // The position right after this 0.01 s frame is unchanged, which shows no step ran; the
        // Peak that follows must still reach full jump height.
        Engine.RunFrame(0.01f);
        Assert.Equal(at, Runner.position);
        Assert.InRange(Peak(1f), 3.5f, 4.5f);
        NoErrors();
    }

    [Fact]
    public void SpeedModeDoublesJumpModeTriplesAnd1899SaturationIsOneOverMultiplier()
    {
        Play(1);
        Screens modes = Screens.instance;
        modes.speedMode = modes.jumpMode = modes.oldTimey = true;
        // With speed mode the base doubles to 72, and with jump mode the peak reaches 25 to 32.
        // With 1899 mode the saturation starts at 0 and is 0.25 a frame after a hit of 30.
        Frames(5);
        Assert.Equal(72f - StepFriction, Speed, 3);
        Press("Jump");
        Assert.InRange(Peak(3f), 25f, 32f);
        ColorCorrectionCurves curves = Camera.main.GetComponent<ColorCorrectionCurves>();
        Assert.Equal(0f, curves.saturation);
        Runner.GetComponent<Player>().OnHit(30f);
        Frames(1);
        Assert.Equal(0.25f, curves.saturation);
    }

    [Fact]
    public void BoostAndGroundPound()
    {
        Play(1);
        // Boost held at -1 for 50 frames leaves the bar at 460 and the speed at 63. Ten frames
        // after release the bar has refilled to 472 and the speed is back to 36.
        Input.SetAxis("Boost", -1f);
        Frames(50);
        Assert.Equal(460f, Hud.boostBar, 1);
        Assert.Equal(63f - StepFriction, Speed, 3);
        Input.SetAxis("Boost", 0f);
        Frames(10);
        Assert.Equal(472f, Hud.boostBar, 1);
        Assert.Equal(36f - StepFriction, Speed, 3);

        // Placed 20 up at z 235, a positive boost axis starts a ground pound on the next frame.
        Runner.position = new Vector3(0f, 20f, 235f);
        Input.SetAxis("Boost", 0.5f);
        Frames(1);
        Assert.True(Move.groundPounding);
        while (Move.groundPounding)
        {
            Frames(1);
        }
        // The landing shakes the camera and sets the pad's left motor to 1. The enemy kill is
        // counted within five frames, and the vibration has stopped 0.3 s later.
        Assert.True(Camera.main.GetComponent<CameraScript>().shake_intensity > 0f);
        Assert.Equal(1f, Pad());
        Frames(5);
        Assert.Equal(1, Hud.endScore["Enemy"]);
        Wait(0.3f);
        Assert.Equal(0f, Pad());
        NoErrors();
    }

    [Theory]
    [InlineData(9.5f, 230f, false, 0)]
    [InlineData(10.5f, 220f, true, 1)]
    [InlineData(10.5f, 216f, true, 0)]
    public void GroundPoundOnlyAbove10mAndItsLandingHitsEnemiesWithin25(float height, float z, bool pounds, int kills)
    {
        Play(1);
        // A pound starts from 10.5 but not from 9.5. The rows expect one kill after a landing from
        // z 220 and none from 216.
        Runner.position = new Vector3(0f, height, z);
        Input.SetAxis("Boost", 0.5f);
        Frames(1);
        Assert.Equal(pounds, Move.groundPounding);
        Wait(0.6f);
        Assert.Equal(kills, Hud.endScore["Enemy"]);
    }

    /// <summary>An enemy beside the runner as the dive starts is killed, pushed off and still within 25 at the landing: it counts once.</summary>
    [Fact]
    public void APoundKillsAnEnemyBesideTheRunnerOnce()
    {
        Play(1);
        Runner.position = new Vector3(0f, 12f, 100f);
        Build(() =>
        {
            // The enemy sits 1.5 to the side at the runner's height; one kill and a combo of 1
            // afterwards show it was counted once.
            GameObject enemy = Scenes.Box("Enemy", new Vector3(1.5f, 12f, 100f), new Vector3(1f, 2f, 1f), false);
            enemy.tag = "Enemy";
            enemy.layer = Scenes.EnemyLayer;
            enemy.AddComponent<Rigidbody>().isKinematic = true;
            enemy.AddComponent<NoShotEnemy>();
        });
        Input.SetAxis("Boost", 0.5f);
        Wait(0.6f);
        Assert.Equal(1, Hud.endScore["Enemy"]);
        Assert.Equal(1, Hud.combo);
    }

    [Fact]
    public void BoostBarWarnsBelow150OverheatsFor2sWhenEmptyAndStaysFullInBoostMode()
    {
        Play(1);
        // From 151 the first boosted frame keeps the warning off and the second shows it.
        Hud.boostBar = 151f;
        Input.SetAxis("Boost", -1f);
        Frames(1);
        Assert.False(Move.warning.activeSelf);
        Frames(1);
        Assert.True(Move.warning.activeSelf);
        // At 0.5 the bar empties within two frames: the second warning shows while the cooldown
        // flag is still false. Boost is unavailable at 1.9 s, with the runner back at base speed,
        // and returns by 2.1 s.
        Hud.boostBar = 0.5f;
        Frames(2);
        Assert.False(Move.boostCooldown);
        Assert.True(Move.warningTwo.activeSelf);
        Wait(1.9f);
        Assert.False(Move.boost);
        Assert.Equal(36f - StepFriction, Speed, 3);
        Wait(0.2f);
        Assert.True(Move.boost);
        // In boost mode the bar holds its value over ten frames.
        Screens.instance.boostMode = true;
        float bar = Hud.boostBar;
        Frames(10);
        Assert.Equal(bar, Hud.boostBar);
    }

    [Theory]
    [InlineData(0.5f, -1f, 0f)]
    [InlineData(500f, 0f, 1.7f)]
    public void HardModeDiesOnOverheatAndOnAFullBarHeld(float bar, float boost, float alive)
    {
        // The first row empties the bar while boosting and expects control to be lost within 0.3
        // s. The second row holds a full bar of 500 without boosting and expects control to last
        // 1.7 s and be gone by 2 s.
        Play(1);
        Screens.instance.hardMode = true;
        Hud.boostBar = bar;
        Input.SetAxis("Boost", boost);
        Wait(alive);
        Assert.True(Game.allowedToControl);
        Wait(0.3f);
        Assert.False(Game.allowedToControl);
    }

    [Fact]
    public void ConfidenceAndClock()
    {
        Play(1);
        // A hit of 30 drops the game to stage4 with the Slow Down feed and its sound.
        Runner.GetComponent<Player>().OnHit(30f);
        Frames(1);
        Assert.Equal(State.stage4, Game.currentState);
        Assert.True(Feed("Slow Down") && Sounds(AudioManager.instance.confidenceDown));
        // By z 51 confidence is 100 and the stage is stage5, with the Speed Up feed.
        RunTo(51f);
        Frames(1);
        Assert.Equal(100f, Game.confidence);
        Assert.Equal(State.stage5, Game.currentState);
        Assert.True(Feed("Speed Up") && Sounds(AudioManager.instance.confidenceUp));
        // After stepping 10 to the side, 5.1 s take confidence from 100 to 95 and back to stage4.
        Runner.position += new Vector3(10f, 0f, 0f);
        Wait(5.1f);
        Assert.Equal(95f, Game.confidence);
        Assert.Equal(State.stage4, Game.currentState);
        // The drain stops at 0, so a gain of 25 from there reaches stage 2.
        Runner.GetComponent<Player>().OnHit(93f);
        Wait(5.1f);
        Assert.Equal(0f, Game.confidence);
        Game.IncreaseConfidence(25f);
        Assert.Equal(State.stage2, Game.currentState);

        // The clock runs on from exactly 10 s.
        Game.timeLeft = 10f;
        Frames(1);
        // One frame takes 10 to 9.98, so at 10 s the clock drains a full 0.02 per frame.
        Assert.Equal(9.98f, Game.timeLeft, 3);

        // From 2.5, one second later the clock is red and the countdown plays; 4.5 s after that,
        // control is lost.
        Game.timeLeft = 2.5f;
        Wait(1f);
        Assert.Equal(Color.red, Hud.time.color);
        Assert.True(Sounds(AudioManager.instance.countDown));
        Wait(4.5f);
        Assert.False(Game.allowedToControl);
        NoErrors();
    }

    [Theory]
    [InlineData(0f, 24f, State.stage1, "")]
    [InlineData(0f, 25f, State.stage2, "Speed Up")]
    [InlineData(0f, 50f, State.stage3, "Speed Up")]
    [InlineData(0f, 75f, State.stage3, "Speed Up")]
    [InlineData(0f, 100f, State.stage5, "Speed Up")]
    [InlineData(125f, -25f, State.stage5, "")]
    [InlineData(125f, -26f, State.stage4, "Slow Down")]
    [InlineData(125f, -50f, State.stage3, "Slow Down")]
    [InlineData(125f, -75f, State.stage2, "Slow Down")]
    [InlineData(125f, -100f, State.stage1, "Slow Down")]
    public void StageBoundariesUpAndDown(float from, float change, State stage, string feed)
    {
        // Each row starts at 0 in stage1 or at 125 in stage5 and makes one change. Going up, 25
        // reaches stage2, 50 and 75 reach stage3, and 100 reaches stage5. Going down, 25 keeps
        // stage5, 26 gives stage4, and 50, 75 and 100 give stage3, stage2 and stage1. A feed and
        // its sound appear only in rows where the stage changes. speedTotal is (enum value + 1) ×
        // 4 + 16, so a value of 0 gives 20.
        Play(1);
        Game.confidence = from;
        Game.currentState = from == 0f ? State.stage1 : State.stage5;
        if (change > 0f)
        {
            Game.IncreaseConfidence(change);
        }
        else
        {
            Game.DecreaseConfidence(-change);
        }
        Frames(2);
        Assert.Equal(stage, Game.currentState);
        Assert.Equal(feed == "Speed Up", Feed("Speed Up") && Sounds(AudioManager.instance.confidenceUp));
        Assert.Equal(feed == "Slow Down", Feed("Slow Down") && Sounds(AudioManager.instance.confidenceDown));
        Assert.Equal(((int)stage + 1) * 4f + 16f, Game.speedTotal);
    }

    [Theory]
    [InlineData(20f, 1f, false)]
    [InlineData(9f, 0.8f, true)]
    [InlineData(1.5f, 0.8f, true)]
    [InlineData(0.5f, 0.3f, true)]
    public void ClockDrainsSlowerWhenLowTurnsRedAndCountsDownBetween1And2(float left, float rate, bool red)
    {
        // Ten frames are 0.2 s, so the clock falls by 0.2 times the rate: 1 at 20, 0.8 at 9 and
        // 1.5, and 0.3 at 0.5. In the red rows the container is also scaled up. The countdown
        // plays only between 1 and 2, and adding 5 s stops it.
        Play(1);
        Game.timeLeft = left;
        Frames(10);
        Assert.Equal(left - 0.2f * rate, Game.timeLeft, 3);
        Assert.Equal(red ? Color.red : Color.white, Hud.time.color);
        Assert.Equal(red, Hud.timeContainer.transform.localScale.x > 1.01f);
        Assert.Equal(left > 1f && left < 2f, Sounds(AudioManager.instance.countDown));
        Game.IncreaseTime(5f);
        Frames(1);
        Assert.False(Sounds(AudioManager.instance.countDown));
    }

    [Fact]
    public void PickupsAndProgress()
    {
        Play(1);
        // After a hit of 65, the cassette by z 51 leaves confidence at 65. The golden roller by z
        // 77 sets confidence to 125 and the boost bar to 500, and it moves the progress icon from
        // the first roller to the second.
        Runner.GetComponent<Player>().OnHit(65f);
        Hud.boostBar = 100f;
        RunTo(51f);
        Frames(1);
        Assert.Equal(65f, Game.confidence);
        Assert.True(Feed("+ Cassette"));
        Assert.Equal(1, Hud.endScore["Cassettes"]);
        LevelProgress progress = Object.FindObjectOfType<LevelProgress>();
        Assert.True(progress.goldenRoller1Image.gameObject.activeSelf);
        RunTo(77f);
        Frames(1);
        Assert.Equal(125f, Game.confidence);
        Assert.Equal(500f, Hud.boostBar);
        Assert.Equal(1, Hud.endScore["Golden"]);
        Assert.False(progress.goldenRoller1Image.gameObject.activeSelf);
        Assert.True(progress.goldenRoller2Image.gameObject.activeSelf);
        // The slider's value is the runner's z over the level length, to two decimal places.
        Assert.Equal(Runner.position.z / Scenes.LevelLength, progress.slider.value, 2);

        Vector3 ahead = Runner.position + new Vector3(0f, 0f, 10f);
        // A ShadowDiana box 10 ahead saves ShadowFound as 1 within 0.5 s, and the prefs file
        // already holds the key.
        Build(() => Scenes.Box("ShadowDiana", ahead, Vector3.one, true).AddComponent<ShadowDiana>());
        Wait(0.5f);
        Assert.Equal(1, PlayerPrefs.GetInt("ShadowFound"));
        Assert.Contains("ShadowFound", System.IO.File.ReadAllText(prefsPath));
        Assert.True(Feed("Shadow Diana"));
        NoErrors();
    }
}
