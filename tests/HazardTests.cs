/*
 * Runs a level and places enemies, hazard zones and meteor showers a given distance ahead of the
 * runner, then checks shots, confidence, speed, kills, death, reset and pause. Foe, Zone and
 * Shower each add their objects through Build, reading the runner's current z, so they must be
 * called after Play. Until polls frame by frame for a condition with a time limit. Active and
 * Sounding read what is in the scene at that moment. Speeds are checked against StepFriction,
 * since the floor takes that much from the runner every physics step.
 */
using System;
using System.Linq;
using AsciiImageEffect;
using Host;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>Enemies, hazards, death and retry, pause.</summary>
public class HazardTests : GameTest
{
    /// <summary>
    /// Read anew each time; the death and reset tests depend on this, comparing it with a held
    /// reference to see that the GameManager was replaced.
    /// </summary>
    static GameManager Game
    {
        get { return GameManager.instance; }
    }

    static Rigidbody Runner
    {
        get { return Game.player.GetComponent<Rigidbody>(); }
    }

    /// <summary>
    /// Matches the exact runtime type, so components of a subclass of type are not counted.
    /// </summary>
    static int Active(Type type)
    {
        return Object.FindObjectsOfType<Component>().Count(c => c.GetType() == type);
    }

    /// <summary>
    /// True when any playing audio source's clip is one of these clips.
    /// </summary>
    static bool Sounding(AudioClip[] clips)
    {
        return Object.FindObjectsOfType<AudioSource>().Any(s => s.isPlaying && clips.Contains(s.clip));
    }

    /// <summary>Runs frames until done holds (true) or the time is up (false).</summary>
    static bool Until(Func<bool> done, float seconds)
    {
        // The bound is seconds divided by the frame length; for example 1 s at 0.02 s a frame
        // allows up to 50 frames. Checking done once more on return counts a condition met on the
        // last frame.
        for (int i = 0; i < seconds / Program.Frame && !done(); i++)
        {
            Frames(1);
        }
        return done();
    }

    /// <summary>An enemy built as the placeholder level's, in the lane this far ahead of the runner.</summary>
    static Enemy Foe(float ahead, Type kind = null, string name = "Enemy", Action<Enemy> set = null)
    {
        Enemy foe = null;
        Build(() =>
        {
            // A 1 by 2 by 1 box in the lane, turned 180 degrees about y so that it faces back
            // toward the runner along -z.
            GameObject go = Scenes.Box(name, new Vector3(0f, 1f, Runner.transform.position.z + ahead), new Vector3(1f, 2f, 1f), false);
            go.tag = "Enemy";
            go.layer = Scenes.EnemyLayer;
            go.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
            go.AddComponent<Rigidbody>().isKinematic = true;
            go.AddComponent<EnvironmentalObstacle>();
            // The cast means kind must derive from Enemy; set runs inside Build, so its fields are
            // in place before Awake.
            foe = (Enemy)go.AddComponent(kind ?? typeof(NoShotEnemy));
            if (set != null)
            {
                set(foe);
            }
        });
        return foe;
    }

    /// <summary>A trigger across the lane, starting this far ahead of the runner.</summary>
    static T Zone<T>(float ahead, float length, Action<T> set = null) where T : Component
    {
        T zone = null;
        Build(() =>
        {
            // Centred half a length further on, so the zone starts at ahead and ends at ahead plus
            // length; for example Zone<Tar>(-5, 100) spans from 5 behind the runner to 95 ahead.
            zone = Scenes.Box(typeof(T).Name, new Vector3(0f, 1f, Runner.transform.position.z + ahead + length / 2f), new Vector3(40f, 10f, length), true).AddComponent<T>();
            if (set != null)
            {
                set(zone);
            }
        });
        return zone;
    }

    /// <summary>A meteor shower between triggers this far ahead (no end trigger for 0).</summary>
    static void Shower(float start, float end)
    {
        MeteorManager shower = null;
        Build(() =>
        {
            shower = Scenes.Obj("MeteorManager").AddComponent<MeteorManager>();
            shower.player = Runner.transform;
            // The field starts 20 past the start trigger, at x -10, so with fieldXDistance 20 and
            // fieldZDistance 40 it covers the lane's middle over 40 of z.
            shower.field = Scenes.Obj("Field", null, -10f, 0f, Runner.transform.position.z + start + 20f).transform;
            shower.fieldXDistance = 20f;
            shower.fieldZDistance = 40f;
            shower.timeMeteorsPlayer = 0.4f;
            shower.timeMeteorsField = 0.2f;
            shower.heightSpawnAbovePlayer = 15f;
            shower.heightSpawnAboveField = 40f;
        });
        // Triggers are 1 deep; with end 0 no end trigger is built and the shower goes on.
        Zone<MeteorStartTrigger>(start, 1f, t => t.manager = shower);
        if (end > 0f)
        {
            Zone<MeteorEndTrigger>(end, 1f, t => t.manager = shower);
        }
    }

    [Fact]
    public void EnemiesShootTheRunnerAndBoostingKillsThem()
    {
        Play(1);
        // A plain enemy 300 ahead must cost 5 confidence within 8 s, from 125 to 120, showing a
        // "-5 Speed" pop-up, the red material and the camera impact.
        Foe(300f);
        Player player = Game.player.GetComponent<Player>();
        Assert.True(Until(() => Game.confidence < 125f, 8f));
        Assert.Equal(120f, Game.confidence);
        Frames(1);
        Assert.Contains(Object.FindObjectsOfType<PopUp>(), p => p.GetComponent<UnityEngine.UI.Text>().text == "-5 Speed");
        Assert.Equal("red", player.player.material.name);
        Assert.True(Camera.main.GetComponent<CameraScript>().impactBool);

        // Boosting into it scores the kill: combo 1, "+20" with more than 15 s added, one enemy in
        // the end score and one Sparks.
        Input.SetAxis("Boost", -1f);
        float timeLeft = Game.timeLeft;
        Assert.True(Until(() => UIManager.instance.combo == 1, 2f));
        Frames(1);
        Assert.Equal("+20", UIManager.instance.timeAdd.text);
        Assert.Equal(1f, UIManager.instance.comboCallouts[0].color.a);
        Assert.True(Game.timeLeft > timeLeft + 15f);
        Assert.Equal(1, UIManager.instance.endScore["Enemy"]);
        Assert.Equal(1, Active(typeof(Sparks)));
    }

    /// <summary>
    /// Each row sets where the enemy stands and how it fires, then counts the shots alive after
    /// 0.45 s. A single shooter fires at 99 ahead but not at 101 or from behind the runner. Spread
    /// gives one SpreadShot, burst three projectiles 0.1 s apart, and ground one Lightning.
    /// </summary>
    [Theory]
    [InlineData(typeof(SingleEnemy), 99f, 3f, typeof(Projectile), 1)]
    [InlineData(typeof(SingleEnemy), 101f, 3f, typeof(Projectile), 0)]
    [InlineData(typeof(SingleEnemy), -1f, 3f, typeof(Projectile), 0)]
    [InlineData(typeof(SpreadEnemy), 60f, 3f, typeof(SpreadShot), 1)]
    [InlineData(typeof(BurstEnemy), 60f, 3f, typeof(Projectile), 3)]
    [InlineData(typeof(GroundEnemy), 60f, 0.3f, typeof(Lightning), 1)]
    public void ShootersFireTheirShotsOnlyInRangeAndNotPast(Type kind, float ahead, float fireRate, Type shot, int shots)
    {
        Play(1);
        Foe(ahead, kind, "Enemy", e =>
        {
            e.fireRate = fireRate;
            var burst = e as BurstEnemy;
            if (burst != null)
            {
                burst.amountOfBurstShots = 3f;
                burst.fireRateBetweenBurst = 0.1f;
            }
        });
        Wait(0.45f);
        Assert.Equal(shots, Active(shot));
    }

    /// <summary>A shot back in the pool after its whole way is fired again as the shooters fire it: it flies that way anew.</summary>
    [Theory]
    [InlineData(typeof(Projectile))]
    [InlineData(typeof(SpreadShot))]
    [InlineData(typeof(Lightning))]
    public void PooledShotsFlyAgainWhenReused(Type shot)
    {
        Play(1);
        Vector3 launcher = new Vector3(60f, 5f, 0f);
        // Spawned and initialised by reflection because the shot type is only known at run time;
        // the launcher stands at (60, 5, 0), off the lane.
        PoolObject Fire()
        {
            PoolObject fired = (PoolObject)typeof(PoolManager).GetMethod("Spawn").MakeGenericMethod(shot).Invoke(PoolManager.instance, null);
            shot.GetMethod("Init").Invoke(fired, new object[] { launcher, Quaternion.identity });
            return fired;
        }
        PoolObject first = Fire();
        Assert.True(Until(() => !first.gameObject.activeSelf, 10f));
        // The pool must hand back the same instance once it is inactive, and after 1 s it must
        // again be 20 to 30 past the launcher on z, so its flight restarted from the launch point.
        Assert.Same(first, Fire());
        Wait(1f);
        Assert.True(first.gameObject.activeSelf);
        Assert.InRange(first.transform.position.z - launcher.z, 20f, 30f);
    }

    [Fact]
    public void RunningIntoAnEnemyUnboostedPushesItAsideAndSlowsTheRunner()
    {
        Play(1);
        // The enemy moves sideways, so the test can check that its movement is removed once it is
        // hit.
        Enemy foe = Foe(20f, set: e => e.gameObject.AddComponent<EnemyMovement>().direction = EnemyMovement.MoveDirection.Horizontal);
        Assert.True(Until(() => Game.confidence < 125f, 2f));
        Frames(2);
        Assert.Equal(120f, Game.confidence);
        // Held until the enemy is pushed out of the way, then slowed.
        Assert.True(Until(() => Runner.velocity.z > 0f, 1f));
        // Within a second the runner moves on at 5 less one step of friction, 5 - 0.6 * 9.81 *
        // 0.02 = 4.88228, compared to 3 decimals. The enemy has gone to layer 0 with no movement,
        // drifts more than 2 from the lane centre and counts as no kill.
        Assert.Equal(5f - StepFriction, Runner.velocity.z, 3);
        Assert.Equal(0, foe.gameObject.layer);
        Assert.Null(foe.GetComponent<EnemyMovement>());
        Wait(0.2f);
        Assert.True(Mathf.Abs(foe.transform.position.x) > 2f);
        Assert.Equal(0, UIManager.instance.endScore["Enemy"]);
    }

    [Fact]
    public void KillsInMichaelBayModeExplodePlanetsAndTextEnemiesLettersFly()
    {
        Play(1);
        // Michael Bay mode is set directly rather than through the Modes screen.
        Screens.instance.michealBay = true;
        BoxCollider letter = null;
        Foe(20f, set: e =>
        {
            e.isText = true;
            GameObject text = Scenes.Obj("Text", e.transform);
            text.AddComponent<TextExplode>();
            // The letter starts with its collider off and no gravity; the kill must unparent it
            // and turn the collider on, with a planet explosion in place of Sparks.
            letter = Scenes.Obj("A", text.transform).AddComponent<BoxCollider>();
            letter.enabled = false;
            letter.gameObject.AddComponent<Rigidbody>().useGravity = false;
        });
        Input.SetAxis("Boost", -1f);
        Assert.True(Until(() => UIManager.instance.combo == 1, 1f));
        Assert.Equal(1, Active(typeof(PlanetExplode)));
        Assert.Equal(0, Active(typeof(Sparks)));
        Assert.Null(letter.transform.parent);
        Assert.True(letter.enabled);
    }

    [Theory]
    [InlineData("123", 1)]
    [InlineData("132", 0)]
    [InlineData("213", 0)]
    public void StarsCountOnlyKilledInOrder(string order, int laStar)
    {
        Play(1);
        for (int i = 0; i < 3; i++)
        {
            // Stars stand 20, 40 and 60 ahead in the order the string names them, so "123" puts
            // Star1 nearest and kills them in order. All three die either way, but La Star is
            // saved only for that order.
            Foe(20f + 20f * i, name: "Star" + order[i]);
        }
        Input.SetAxis("Boost", -1f);
        Wait(1.5f);
        Assert.Equal(3, UIManager.instance.endScore["Enemy"]);
        Assert.Equal(laStar, PlayerPrefs.GetInt("La Star"));
    }

    [Fact]
    public void HazardsMeteorShowerGlassAndTar()
    {
        Play(1);
        AudioManager audio = AudioManager.instance;
        Shower(10f, 0f);
        DestructibleGlass glass = Zone<DestructibleGlass>(30f, 0.2f);
        Vector3 pane = glass.transform.position;
        // Tar from 70 to 80 ahead caps forward speed at 5, so the runner's speed there is 5 less
        // one step of friction.
        Zone<Tar>(70f, 10f, t => t.forwardLimit = 5f);

        Wait(1f);
        // Unity's == reports a destroyed object as null, so this checks that the pane was
        // destroyed.
        Assert.True(glass == null);
        BrokenGlass broken = Object.FindObjectOfType<BrokenGlass>();
        Assert.Equal(pane, broken.transform.position);
        Assert.True(Active(typeof(Meteor)) > 1);
        Assert.True(Active(typeof(MeteorTarget)) > 1);
        Assert.True(Active(typeof(SmokeCloud)) > 0);
        Assert.True(Sounding(audio.meteorFireLoop));
        Assert.True(Until(() => Game.confidence < 125f, 1f));

        Assert.True(Until(() => Tar.tar, 2f));
        Frames(2);
        Assert.Equal(5f - StepFriction, Runner.velocity.z, 3);
        AnimationEvents skates = Game.player.GetComponentInChildren<AnimationEvents>();
        // A skate step plays no skating sound while in tar, and does again once the runner is out.
        skates.Skate();
        Assert.False(Sounding(audio.inlineSkates));
        Assert.True(Until(() => !Tar.tar, 3f));
        skates.Skate();
        Assert.True(Sounding(audio.inlineSkates));

        // Back in the pool, the shards stand where they were built, and the next pane shatters from there.
        Assert.True(Until(() => !broken.gameObject.activeSelf, 2f));
        // Once pooled again, the shards must stand at x -1, 0 and 1 as built, and a second pane
        // must reuse the same broken glass with the shards reset.
        Vector3[] built = { -Vector3.right, Vector3.zero, Vector3.right };
        Assert.Equal(built, broken.transform.Cast<Transform>().Select(t => t.localPosition));
        DestructibleGlass second = Zone<DestructibleGlass>(10f, 0.2f);
        Assert.True(Until(() => second == null, 1f));
        Assert.True(broken.gameObject.activeSelf);
        Assert.Equal(built, broken.transform.Cast<Transform>().Select(t => t.localPosition));

        // A death trigger ahead ends the runner's control within a second.
        Zone<PlayerDeathTrigger>(10f, 1f);
        Assert.True(Until(() => !Game.allowedToControl, 1f));
    }

    [Fact]
    public void MeteorShowerStopsAtItsEndTrigger()
    {
        Play(1);
        // The end trigger 40 ahead must stop the fire loop, and 1.5 s later no meteor or target is
        // left.
        Shower(10f, 40f);
        Wait(0.9f);
        Assert.True(Active(typeof(Meteor)) > 0);
        Assert.True(Until(() => !Sounding(AudioManager.instance.meteorFireLoop), 1f));
        Wait(1.5f);
        Assert.Equal(0, Active(typeof(Meteor)));
        Assert.Equal(0, Active(typeof(MeteorTarget)));
    }

    [Fact]
    public void StarMeteorFallsOnTheRunnerInAStarColour()
    {
        Play(1);
        StarMeteor star = PoolManager.instance.Spawn<StarMeteor>();
        // Dropped 15 above the runner with one target shown; the hit costs 10, from 125 to 115,
        // removes the target and leaves a colour from starColours. GetComponentInChildren(true)
        // also finds an inactive renderer.
        star.Init(Runner.transform.position + Vector3.up * 15f, Quaternion.identity, "ByPlayer");
        Assert.Equal(1, Active(typeof(MeteorTarget)));
        Assert.True(Until(() => !star.gameObject.activeSelf, 1f));
        Assert.Equal(115f, Game.confidence);
        Assert.Equal(0, Active(typeof(MeteorTarget)));
        Assert.Contains(star.GetComponentInChildren<MeshRenderer>(true).material.color, star.starColours);
    }

    [Fact]
    public void FallingIntoLevelDeathShowsTheDeathScreenAtOnce()
    {
        Play(1);
        // Steering right takes the runner off the lane past x 20; the death screen must come at
        // once, with time frozen.
        Input.SetAxis("Horizontal", 1f);
        Assert.True(Until(() => Top is DeathScreen, 8f));
        Assert.True(Runner.transform.position.x > 20f);
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void DeathRagdollsThenTheDeathScreenAndJumpRestartsTheLevel()
    {
        Play(1);
        GameManager game = Game;
        Player player = game.player.GetComponent<Player>();
        // A bailout 130 m before the end: the body slides to a stop short of it.
        Assert.True(Until(() => Runner.transform.position.z >= Scenes.LevelLength - 130f, 20f));
        Input.Press("Bailout");
        Input.Press("Bailout2");
        // Control ends on the first frame; on the second the animator is off and moved under the
        // GameManager, the follow camera is on and the camera script removed.
        Frames(1);
        Assert.False(game.allowedToControl);
        Frames(1);
        Assert.False(player.animator.enabled);
        Assert.Same(game.transform, player.animator.transform.parent);
        Assert.True(Camera.main.GetComponent<SmoothFollow>().enabled);
        Assert.Null(Camera.main.GetComponent<CameraScript>());
        // Something between the body and the orbiting camera, nearer than 1.5: the camera closes
        // in on the body, never past it.
        SmoothFollow orbit = Camera.main.GetComponent<SmoothFollow>();
        Vector3 centre = orbit.target.position + Vector3.up;
        Vector3 before = orbit.transform.position;
        // A small post 0.75 from the body toward the camera, between the two.
        Build(() => Scenes.Box("Post", orbit.target.position + (before - orbit.target.position).normalized * 0.75f, Vector3.one * 0.3f, false));
        Frames(1);
        // A dot product above -0.01 means the camera is still on its side of the point 1 above the
        // body, so it closed in without passing through.
        Assert.True(Vector3.Dot(orbit.transform.position - centre, before - centre) > -0.01f);

        // At 4.8 s the game screen is still up, and by 5.1 s the death screen is, with no time
        // saved for level1 and time frozen.
        Wait(4.8f);
        Assert.IsType<GameScreen>(Top);
        Wait(0.3f);
        DeathScreen death = Assert.IsType<DeathScreen>(Top);
        Assert.False(GameSparks.GameSparksStandIn.times.ContainsKey("level1"));
        Assert.Equal(0f, Time.timeScale);
        Ascii ascii = Camera.main.GetComponent<Ascii>();
        Assert.True(ascii.enabled);
        Assert.True(ascii.amount < 1f);
        Wait(0.6f);
        // ASCII starts below full amount and reaches 1 within 0.6 s; the title's scale keeps
        // changing frame by frame while time is frozen.
        Assert.Equal(1f, ascii.amount);
        Vector3 squish = death.title.transform.localScale;
        Frames(1);
        Assert.NotEqual(squish, death.title.transform.localScale);

        // Jump restarts the level: a new GameManager, the runner back near z 0 and the tutorial
        // bar on top after 1.1 s.
        Press("Jump");
        Wait(1.1f);
        Assert.IsType<TutorialBar>(Top);
        Assert.NotSame(game, Game);
        Assert.True(Runner.transform.position.z < 1f);
    }

    [Fact]
    public void ResetRestartsTheLevelAtOnce()
    {
        Play(1);
        Wait(1f);
        GameManager game = Game;
        Press("Reset");
        // Reset replaces the GameManager at once, with no wait, and reloads the same level.
        Assert.NotSame(game, Game);
        Assert.Equal("Level1", Application.loadedLevelName);
        Assert.True(Runner.transform.position.z < 1f);
    }

    // The runner's speed is the tar's limit less what the floor's friction takes.
    [Theory]
    [InlineData(0.05f + StepFriction, false, true)]
    [InlineData(0.05f + StepFriction, true, false)]
    [InlineData(0.15f + StepFriction, false, false)]
    [InlineData(0f, false, false)]
    public void StallingBetweenZeroAndATenthAfterThreeSecondsIsADeath(float forward, bool boosting, bool dies)
    {
        Play(1);
        // The zone covers the runner from 5 behind. A limit of 0.05 plus friction leaves 0.05, a
        // death unless boosting. 0.15 plus friction leaves 0.15, above a tenth, and 0 leaves a
        // full stop; neither is a death. Waiting 3.5 s goes past the 3 s needed.
        Zone<Tar>(-5f, 100f, t => t.forwardLimit = forward);
        Input.SetAxis("Boost", boosting ? -1f : 0f);
        Wait(3.5f);
        Assert.Equal(dies, !Game.allowedToControl);
    }

    [Fact]
    public void PauseFreezesBackResumesAndMenuLeavesTheLevel()
    {
        Play(1);
        Press("Start");
        Assert.IsType<PauseScreen>(Top);
        Assert.Equal(0f, Time.timeScale);
        Assert.False(Game.allowedToControl);
        Press("Back");
        Assert.IsType<GameScreen>(Top);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Game.allowedToControl);

        // At 100 frames a second, a press on a frame with no physics step pauses all the same.
        Vector3 at = Runner.transform.position;
        // A single frame of 0.01 s runs with the press held: the runner must not move and the
        // pause screen must be on top.
        Input.Press("Start");
        Engine.RunFrame(0.01f);
        Assert.Equal(at, Runner.transform.position);
        Assert.IsType<PauseScreen>(Top);
        // Menu from the pause screen sets mainMenu, loads the Menu scene and puts the main menu on
        // top.
        Click("OnMenuButton");
        Assert.True(PauseScreen.mainMenu);
        Assert.Equal("Menu", Application.loadedLevelName);
        Assert.IsType<MainMenuScreen>(Top);
    }
}
