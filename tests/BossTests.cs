/*
 * Drives the boss level and the mode unlocks through the real game loop, checking what each stage
 * or mode leaves in the scene. Each test picks its modes first, because Modes goes back to the
 * menu, then starts a level with Play. Only after that does it add triggers and the boss through
 * Build, placed on the lane at fixed z values. RunTo and Wait then move the runner and the clock
 * forward before the assertions read the scene. BuildBoss gives one boss and one TriggerBoss per z
 * given, and each trigger the runner crosses advances the fight one stage.
 */
using System.Linq;
using Host;
using UnityEngine;
using AsciiImageEffect;
using Xunit;

/// <summary>The boss fight, the secrets and finale, the modes in play.</summary>
public class BossTests : GameTest
{
    /// <summary>
    /// Read anew on every use, so after a level reload it follows the new GameManager's player
    /// rather than a stale one.
    /// </summary>
    static Transform Player
    {
        get { return GameManager.instance.player.transform; }
    }

    /// <summary>
    /// Counts the active components of type T, optionally only those with exactly this name; for
    /// example "SpatEnemy(Clone)" matches only copies instantiated from the prefab, not the prefab
    /// itself.
    /// </summary>
    static int Count<T>(string name = null) where T : Component
    {
        return Object.FindObjectsOfType<T>().Count(c => name == null || c.name == name);
    }

    /// <summary>
    /// Steps one frame at a time until the runner reaches z. It also stops after 1000 frames, or as
    /// soon as the time scale leaves 1, as a pause, death or warp freeze does, so it cannot loop
    /// forever; it does not assert that z was reached.
    /// </summary>
    static void RunTo(float z)
    {
        for (int i = 0; i < 1000 && Player.position.z < z && Time.timeScale == 1f; i++)
        {
            Frames(1);
        }
    }

    /// <summary>A trigger across the lane at z (to be called inside Build).</summary>
    static T Gate<T>(float z) where T : Component
    {
        // The box is 40 wide, 20 tall and 2 deep around (0, 5, z), so it spans x from -20 to 20
        // and z from z-1 to z+1, and the runner crosses it wherever it is in the lane.
        return Scenes.Box(typeof(T).Name, new Vector3(0f, 5f, z), new Vector3(40f, 20f, 2f), true).AddComponent<T>();
    }

    /// <summary>Turns modes on from the Modes screen, every unlock saved with F1.</summary>
    static void Modes(string buttons)
    {
        // The order matters: menu first, then the cheat screen, then F1 saves the unlocks, then
        // one frame to settle before any mode button is clicked.
        ToMenu();
        Click("OnCheatButton");
        Press("F1");
        Frames(1);
        // Split on "" gives one empty entry, which the filter drops, so Modes("") clicks no button
        // and leaves every mode off.
        foreach (string button in buttons.Split(',').Where(b => b != ""))
        {
            Click(button);
        }
    }

    /// <summary>
    /// The boss as the boss level holds it: ahead of the lane and up high, its stop point far on,
    /// its fists hidden, its end, and a stage trigger at each z given.
    /// </summary>
    static BigBadRobot BuildBoss(params float[] triggers)
    {
        BigBadRobot boss = null;
        Build(() =>
        {
            // A trigger box held 20 up and 400 ahead; the Boss tag and enemy layer are set before
            // the BigBadRobot is added, since components may read them when they start.
            GameObject go = Scenes.Box("Boss", new Vector3(0f, 20f, 400f), new Vector3(0.1f, 4f, 0.05f), true);
            go.tag = "Boss";
            go.layer = Scenes.EnemyLayer;
            // No gravity, so the boss keeps its height until the stages move it.
            go.AddComponent<Rigidbody>().useGravity = false;
            boss = go.AddComponent<BigBadRobot>();
            // The stop point stands at z 2600, just past the finale trigger at 2595 used in
            // BossFight.
            boss.stopPos = Scenes.Obj("StopPos", null, 0f, 0f, 2600f).transform;
            boss.frontLeft = Scenes.Obj("FrontLeft", go.transform).transform;
            boss.frontRight = Scenes.Obj("FrontRight", go.transform).transform;
            // The fists start hidden; BossFight expects them shown after the warp and hidden again
            // once the star passes.
            boss.frontLeft.gameObject.SetActive(false);
            boss.frontRight.gameObject.SetActive(false);
            boss.enemyPrefab = Scenes.Prefab("SpatEnemy");
            boss.cassettePrefab = Scenes.Prefab("SpatCassette");
            boss.shatteredRobot = Scenes.Prefab("Shattered");
            // The shard is a gravity-free rigidbody under the shattered prefab, so its speed after
            // the finale comes only from the blast.
            Scenes.Obj("Shard", boss.shatteredRobot.transform, 1f).AddComponent<Rigidbody>().useGravity = false;
            boss.bossEnd = Scenes.Obj("BossEnd").AddComponent<BossEnd>();
            // Every trigger points at the same boss, and the stage played depends on the order in
            // which the runner crosses them, not on their z.
            foreach (float z in triggers)
            {
                Gate<TriggerBoss>(z).boss = boss;
            }
        });
        return boss;
    }

    [Fact]
    public void BossFight()
    {
        Play(3);
        // Six stage triggers. 20 moves the arm and drops meteors, 60 brings the laser, 110 and 230
        // sink the boss, 260 turns mech mode on, and 2280 warps to space.
        BigBadRobot boss = BuildBoss(20f, 60f, 110f, 230f, 260f, 2280f);
        Quaternion arm = boss.leftArm.rotation;

        RunTo(25f);
        Wait(0.5f);
        Assert.NotEqual(arm, boss.leftArm.rotation);
        Assert.True(Count<MeteorBoss>() > 0);

        RunTo(65f);
        for (int i = 0; i < 50 && Count<LaserTarget>() == 0; i++)
        {
            Frames(1);
        }
        Assert.Equal(1, Count<LaserTarget>());
        // A laser shot costs 10 once, when its beams fire a second after its target appears.
        float shown = Time.time;
        float confidence = GameManager.instance.confidence;
        var losses = new System.Collections.Generic.List<float>();
        float risen = 0f;
        // For 60 frames, records the time of each frame on which confidence fell by exactly 10,
        // and the highest y the boss reached. Assert.Single then requires exactly one such loss, 1
        // to 1.1 s after the target was first counted, and the boss must have risen to at least
        // 100.
        for (int i = 0; i < 60; i++)
        {
            Frames(1);
            risen = Mathf.Max(risen, boss.transform.position.y);
            if (confidence - GameManager.instance.confidence == 10f)
            {
                losses.Add(Time.time - shown);
            }
            confidence = GameManager.instance.confidence;
        }
        Assert.InRange(Assert.Single(losses), 1f, 1.1f);
        Assert.True(risen >= 100f);

        RunTo(115f);
        Wait(3.2f);
        Assert.True(boss.transform.position.y <= -200f);

        RunTo(235f);
        Wait(0.5f);
        Assert.True(boss.transform.position.y <= -235f);

        RunTo(265f);
        Assert.True(Screens.instance.mechMode);
        Assert.True(Player.GetComponent<PlayerMovement>().zordChar.activeSelf);

        // The level goes on in space: its floor, and the star that saves the day on the way.
        JacqueSavesTheDay star = null;
        Build(() =>
        {
            Scenes.Box("SpaceFloor", new Vector3(0f, -2.5f, 2700f), new Vector3(40f, 5f, 1000f), false).layer = Scenes.GroundLayer;
            star = Scenes.Obj("Jacque", null, 0f, 30f, 2400f).AddComponent<JacqueSavesTheDay>();
            star.boss = boss;
            star.frontLeft = boss.frontLeft;
            star.frontRight = boss.frontRight;
            star.starPos = Scenes.Obj("StarPos", null, 0f, 0f, 2500f).transform;
            Gate<JacqueSavesTheDayTrigger>(2450f).jacqueSavesTheDay = star;
        });
        // The runner is moved past the space floor's start, before the 2280 trigger, so the warp
        // stage plays as the runner runs on.
        Player.position = new Vector3(0f, 1f, 2250f);
        RunTo(2285f);
        Frames(2);
        Assert.Equal(boss.space, GameManager.instance.mainCam.GetComponent<Skybox>().material);
        Assert.Equal(new Vector3(118f, 140f, 118f), boss.transform.localScale);
        Assert.True(boss.frontLeft.gameObject.activeSelf && !boss.left.gameObject.activeSelf);
        Vector3 fist = boss.frontRight.position;
        Wait(2f);
        Assert.NotEqual(fist, boss.frontRight.position);
        Assert.True(Count<Transform>("SpatEnemy(Clone)") >= 2 && Count<Transform>("SpatCassette(Clone)") >= 2);

        RunTo(2451f);
        Wait(1.6f);
        // Unity's bool conversion of a destroyed object is false, so this checks that the star has
        // been destroyed.
        Assert.False(star);
        Assert.False(boss.frontLeft.gameObject.activeSelf || boss.frontRight.gameObject.activeSelf);

        RunTo(2595f);
        Frames(2);
        // The finale trigger is crossed at 2595; six seconds later the boss must be gone, with
        // more than 200 explosions, one big blast and the shard flung faster than 100.
        Assert.True(Count<PlanetExplode>() > 0);
        Wait(6f);
        Assert.False(boss);
        Assert.True(Count<PlanetExplode>() > 200);
        Assert.Equal(1, Count<BigAssExplosion>());
        Assert.True(Object.FindObjectsOfType<Rigidbody>().Single(b => b.name == "Shard").velocity.magnitude > 100f);
        Wait(3f);
        Assert.IsType<WinScreen>(Top);
    }

    /// <summary>
    /// The warp here is the sixth trigger, at 300, and it must put the boss between z 2371.9 and
    /// 2390. The seventh trigger, at 400, must not send it back: by then the boss has moved on by
    /// more than 90.
    /// </summary>
    [Fact]
    public void BossStagesPlayOnceEach_ATriggerAfterTheWarpDoesNotWarpAgain()
    {
        Play(3);
        BigBadRobot boss = BuildBoss(20f, 60f, 110f, 230f, 260f, 300f, 400f);
        RunTo(305f);
        Frames(2);
        Assert.InRange(boss.transform.position.z, 2371.9f, 2390f);
        RunTo(410f);
        Assert.True(boss.transform.position.z > 2371.9f + 90f);
    }

    /// <summary>
    /// Starting from 125, the arm hit costs 15 and leaves 110 unboosted; with Boost held at -1
    /// confidence stays at 125.
    /// </summary>
    [Theory]
    [InlineData(false, 110f)]
    [InlineData(true, 125f)]
    public void BossArmHitCosts15UnlessBoosting(bool boosting, float confidence)
    {
        Play(3);
        Build(() => Gate<BossArmHit>(30f));
        Input.SetAxis("Boost", boosting ? -1f : 0f);
        RunTo(35f);
        Assert.Equal(confidence, GameManager.instance.confidence);
    }

    /// <summary>
    /// Star mode is unlocked, then the boss stages by z 50 switch to mech mode and turn star off. A
    /// Reset brings star back and drops mech; leaving for the menu does not restore it.
    /// </summary>
    [Theory]
    [InlineData(false, true)]
    [InlineData(true, false)]
    public void UnlocksKeptThroughABossLevelUnlessLeftForTheMenu(bool menu, bool kept)
    {
        Modes("OnStarButton");
        Play(3);
        BuildBoss(10f, 20f, 30f, 40f, 50f);
        RunTo(55f);
        Assert.True(Screens.instance.mechMode && !Screens.instance.starMode);
        if (menu)
        {
            Press("Start");
            Click("OnMenuButton");
        }
        else
        {
            Press("Reset");
        }
        Frames(2);
        Assert.Equal(kept, Screens.instance.starMode);
        Assert.Equal(!kept, Screens.instance.mechMode);
    }

    /// <summary>
    /// Crossing the zone freezes time, saves WarpZone1 and shows "Warp Zone"; after 1.2 s Level5 is
    /// loaded with its tutorial bar on top.
    /// </summary>
    [Fact]
    public void WarpZoneSavesWarpZone1AndLoadsLevel5()
    {
        Play(2);
        Build(() => Gate<WarpZone>(30f));
        RunTo(31f);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(1, PlayerPrefs.GetInt("WarpZone1"));
        Assert.Contains("Warp Zone", Program.Show());
        Wait(1.2f);
        Assert.Equal("Level5", Application.loadedLevelName);
        Assert.IsType<TutorialBar>(Top);
        // Once the load is done the zone, gone with its level, still has the game screen pushed.
        var screens = (System.Collections.Generic.Stack<UIScreen>)typeof(ScreenManager)
            .GetField("screens", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(ScreenManager.instance);
        Assert.Equal(2, screens.Count(s => s is GameScreen));
    }

    /// <summary>
    /// The hack gate at 10 turns ASCII on at full amount about a second later, and it is back to 0
    /// a second after that. A Jump before the BSOD keeps Level1 loaded; after the BSOD gate at 150,
    /// with time frozen and speed mode on, Jump loads Level4.
    /// </summary>
    [Fact]
    public void PresentationHackFlickersAsciiThenBsodSetsSpeedModeAndJumpLoadsLevel4()
    {
        Play(1);
        GameObject bsod = null;
        Build(() =>
        {
            Gate<PresentationHack>(10f);
            bsod = Scenes.Obj("BSOD");
            bsod.SetActive(false);
            Gate<PresentationBSOD>(150f).BSOD = bsod;
        });
        Ascii ascii = Camera.main.GetComponent<Ascii>();
        RunTo(11f);
        Wait(1.1f);
        Assert.True(ascii.enabled);
        Assert.Equal(100f, ascii.amount);
        Wait(1f);
        Assert.Equal(0f, ascii.amount);

        Press("Jump");
        Assert.Equal("Level1", Application.loadedLevelName);
        RunTo(151f);
        Assert.True(bsod.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Screens.instance.speedMode);
        Press("Jump");
        Assert.Equal("Level4", Application.loadedLevelName);
        Assert.Equal(4, UIScreen.currentLevel);
    }

    [Fact]
    public void PlanetsExplodeAsThePlayerNearsAndTheCreditsSunWins()
    {
        Play(4);
        MeshRenderer sun = null;
        GameObject planet = null;
        Build(() =>
        {
            // The planet stands at z 260 and must be gone, with one explosion left, by the time
            // the runner is at 61.
            planet = Scenes.Obj("Planet", null, 0f, 50f, 260f);
            planet.AddComponent<ExplodePlanets>();
            sun = Scenes.Obj("Sun", null, 0f, 50f, 400f).AddComponent<MeshRenderer>();
            // The credits gate at 100 hides the sun; the win screen follows after 2.1 s and its
            // credits win object 3 s after that.
            Gate<CreditsEnd>(100f).sun = sun;
        });
        Frames(1);
        Assert.True(planet);
        RunTo(61f);
        Assert.False(planet);
        Assert.Equal(1, Count<PlanetExplode>());
        RunTo(101f);
        Assert.False(sun.enabled);
        Wait(2.1f);
        Assert.IsType<WinScreen>(Top);
        Wait(3f);
        Assert.True(((WinScreen)Top).creditsWin.activeSelf);
    }

    /// <summary>
    /// Each row gives the button, the one character child left active, the name of the player's
    /// diana material and the character the bailout camera orbits. Random shows its own character
    /// with the diana material; Tiny Tim and 1899 show theirs while the camera orbits Diana.
    /// </summary>
    [Theory]
    [InlineData("OnMechButton", "Zord", "zord", "Zord")]
    [InlineData("OnStarButton", "Star", "star", "Star")]
    [InlineData("OnRandomButton", "Random", "diana", "Random")]
    [InlineData("OnTinyTim", "Morin", "morin", "Diana")]
    [InlineData("On1899Button", "1899", "oldTimey", "Diana")]
    public void ModesInPlayPickTheCharacterItsMaterialAndTheOrbitTarget(string button, string character, string material, string orbit)
    {
        Modes(button);
        Play(1);
        string[] characters = { "Diana", "Zord", "Star", "Morin", "Random", "1899" };
        // Enumerating a Transform yields its direct children, so only characters directly under
        // the player are kept.
        Transform[] shown = Player.Cast<Transform>().Where(t => characters.Contains(t.name)).ToArray();
        Assert.Equal(new[] { character }, shown.Where(t => t.gameObject.activeSelf).Select(t => t.name));
        Assert.Equal(material, Player.GetComponent<Player>().diana.name);

        // Each character stands at its own spot, so the orbiting camera shows which it looks at.
        for (int i = 0; i < shown.Length; i++)
        {
            // The characters are spaced 4 apart on x, so pointing at one cannot be mistaken for
            // pointing at another.
            shown[i].localPosition = new Vector3(4f * i, 0f, 0f);
        }
        Transform target = shown.Single(t => t.name == orbit);
        // Bailout and Bailout2 together start the bailout, whose camera orbits the target; the
        // camera must then face it within 1 degree.
        Input.Press("Bailout");
        Input.Press("Bailout2");
        Frames(3);
        Transform cam = Camera.main.transform;
        Assert.True(Vector3.Angle(cam.forward, target.position - cam.position) < 1f);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void MidasGildsWhatThePlayerTouches(bool midas)
    {
        // With "" no mode button is clicked, so the floor must not carry the gold material.
        Modes(midas ? "OnMidasButton" : "");
        Play(1);
        MeshRenderer floor = GameObject.Find("Floor").GetComponent<MeshRenderer>();
        Assert.Equal(midas, floor.material == Player.GetComponent<MidasTouch>().gold);
    }

    /// <summary>
    /// ASCII mode alone is on at start and still on after Hack; Tiny Tim alone starts off and Hack
    /// turns it on; both together start on and Hack turns it off.
    /// </summary>
    [Theory]
    [InlineData("OnAsciButton", true, true)]
    [InlineData("OnTinyTim", false, true)]
    [InlineData("OnAsciButton,OnTinyTim", true, false)]
    public void AsciiModeAndTheHackButtonInTinyTim(string buttons, bool atStart, bool afterHack)
    {
        Modes(buttons);
        Play(1);
        Ascii ascii = Camera.main.GetComponent<Ascii>();
        Assert.Equal(atStart, ascii.enabled);
        Press("Hack");
        Assert.Equal(afterHack, ascii.enabled);
    }

    /// <summary>
    /// A boosting runner kills a still enemy at z 40. The pooled explosion is Sparks, or
    /// PlanetExplode in Michael Bay mode. Tiny Tim shows its own callout in place of the combo
    /// callout and ranks SSX on the win screen.
    /// </summary>
    [Theory]
    [InlineData("", "Sparks", false)]
    [InlineData("OnMichealBay", "PlanetExplode", false)]
    [InlineData("OnTinyTim", "Sparks", true)]
    public void KillsExplodeAndCallOutByModeAndTinyTimRanksSSX(string buttons, string explosion, bool tinyTim)
    {
        Modes(buttons);
        Play(1);
        Build(() =>
        {
            GameObject enemy = Scenes.Box("Enemy", new Vector3(0f, 1f, 40f), new Vector3(1f, 2f, 1f), false);
            enemy.tag = "Enemy";
            enemy.layer = Scenes.EnemyLayer;
            enemy.AddComponent<Rigidbody>().isKinematic = true;
            enemy.AddComponent<NoShotEnemy>();
            Gate<LevelEnd>(80f);
        });
        Input.SetAxis("Boost", -1f);
        RunTo(40f);
        Frames(1);
        Assert.Equal(1, Count<PoolObject>(explosion + "(Clone)"));
        UIManager ui = UIManager.instance;
        Assert.Equal(tinyTim ? 0f : 1f, ui.comboCallouts[0].color.a);
        Assert.Equal(tinyTim ? 1f : 0f, ui.teldarenCallouts[0].color.a);
        RunTo(81f);
        Wait(8f);
        Assert.Equal(tinyTim, ((WinScreen)Top).rank.text == "SSX");
    }
}
