/*
 * Builds each scene in code instead of loading scene files. Register pairs scene names with
 * builder methods: "Menu" first, then "Level0" to "Level5", which all call one level builder that
 * differs only in which tutorial its trigger selects. The builders create objects, add the game's
 * components and wire their fields with the values they need. Each builder ends with
 * Blanks.FillAll, so only the engine-type fields still null after wiring get placeholders. Layers
 * 8 and 13 are used both as object layers and, shifted as 1 << layer, as physics masks.
 */
using System;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using AsciiImageEffect;
using UnityStandardAssets.ImageEffects;
using Object = UnityEngine.Object;

namespace Host
{
    /// <summary>
    /// The game's scenes in build order, built in code from the game's own classes with the values
    /// a scene or prefab would hold. They are plain placeholders: the art is blank. Scene 0 is the
    /// menu; "Level0" to "Level5" share one placeholder level.
    /// </summary>
    public static class Scenes
    {
        /// <summary>
        /// The floor's layer. As a mask, 1 &lt;&lt; 8 is 256, used by meteors and the player's
        /// ground check.
        /// </summary>
        public const int GroundLayer = 8;
        /// <summary>
        /// The enemy's layer. As a mask, 1 &lt;&lt; 13 is 8192, used by the player's layermask.
        /// </summary>
        public const int EnemyLayer = 13;
        /// <summary>
        /// The z of the cannons and of the end trigger. The floor spans z -20 to 880, so it runs on
        /// past the end.
        /// </summary>
        public const float LevelLength = 600f;

        public static void Register()
        {
            Engine.AddScene("Menu", BuildMenu);
            for (int i = 0; i <= 5; i++)
            {
                // A for loop's variable is shared across iterations, so each lambda needs its own
                // copy. Without it every scene would build level 6.
                int level = i;
                // Registered after Menu in order, so "Level0" follows scene 0 and "Level5" comes
                // last.
                Engine.AddScene("Level" + level, () => BuildLevel(level));
            }
        }

        public static GameObject Obj(string name, Transform parent = null, float x = 0f, float y = 0f, float z = 0f)
        {
            var go = new GameObject(name);
            // Passing false for worldPositionStays lets the local position set next hold relative
            // to the parent. A null parent leaves the object at the root, where local and world
            // positions match.
            go.transform.SetParent(parent, false);
            go.transform.localPosition = new Vector3(x, y, z);
            return go;
        }

        /// <summary>An object with a box collider of the given size around its position.</summary>
        public static GameObject Box(string name, Vector3 position, Vector3 size, bool trigger, Transform parent = null)
        {
            GameObject go = Obj(name, parent, position.x, position.y, position.z);
            // The collider's center stays at the object's origin, so the given position is the
            // box's middle.
            BoxCollider box = go.AddComponent<BoxCollider>();
            box.size = size;
            box.isTrigger = trigger;
            return go;
        }

        public static Text Label(string name, Transform parent, string text = "")
        {
            Text label = Obj(name, parent).AddComponent<Text>();
            label.text = text;
            return label;
        }

        /// <summary>A prefab: kept out of the scene, its clones come out active.</summary>
        public static GameObject Prefab(string name, bool keep = false)
        {
            GameObject go = Engine.MakePrefab(new GameObject(name));
            if (keep)
            {
                // Keeping the prefab across loads matters because pool prefabs and the confetti
                // are built in the menu and used in later scenes.
                Object.DontDestroyOnLoad(go);
            }
            return go;
        }

        public static AudioClip Clip(string name, float seconds)
        {
            // Converts seconds to mono samples at 44100 Hz, truncated. For example, 150 s gives
            // 6,615,000 samples and 0.5 s gives 22,050.
            return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
        }

        static AudioMixerSnapshot Snapshot(string name)
        {
            // A snapshot here is just a named object.
            return new AudioMixerSnapshot { name = name };
        }

        static Rigidbody Body(GameObject go, bool gravity, bool kinematic = false)
        {
            Rigidbody body = go.AddComponent<Rigidbody>();
            body.useGravity = gravity;
            body.isKinematic = kinematic;
            return body;
        }

        // ---- Scene 0: the menu, with the managers that live across every scene ----

        static void BuildMenu()
        {
            GameObject managers = Obj("Managers");
            managers.AddComponent<Managers>();
            Obj("Screens", managers.transform).AddComponent<Screens>();

            // One Normal snapshot object goes to the audio manager and to every screen, so they
            // all hold the same instance. NoSFX goes only to the screens.
            AudioMixerSnapshot normal = Snapshot("Normal");
            AudioManager audio = BuildAudio(managers.transform, normal);
            BuildPool(managers.transform);
            Obj("PlayerVibration", managers.transform).AddComponent<PlayerVibration>();
            BuildScreens(managers.transform, audio, normal, Snapshot("NoSFX"));
            Obj("Shutter", managers.transform).AddComponent<Animator>();
            Obj("EventSystem", managers.transform).AddComponent<EventSystem>();
            // Runs last so that only references still left null get blanks.
            Blanks.FillAll();
        }

        static AudioManager BuildAudio(Transform parent, AudioMixerSnapshot normal)
        {
            GameObject go = Obj("AudioManager", parent);
            AudioManager audio = go.AddComponent<AudioManager>();
            audio.audioSource = go.AddComponent<AudioSource>();
            audio.tracks = new[] { Clip("Chicken Scratch", 150f), Clip("Funky Dunk", 150f), Clip("Mr.Styles", 150f), Clip("Bad Feelings", 150f) };
            audio.recordScratches = new[] { Clip("Record Scratch", 0.5f) };
            audio.normalSnapshot = normal;
            audio.tutorialSnapshot = Snapshot("Tutorial");
            audio.starSnapshot = Snapshot("Star");
            audio.nowPlaying = Label("NowPlaying", go.transform);
            // The label starts fully transparent, so Show skips it until its alpha is raised.
            audio.nowPlaying.color = new Color(1f, 1f, 1f, 0f);
            return audio;
        }

        static T Pooled<T>(int preloads) where T : PoolObject
        {
            // Each pooled prefab is named after its class and kept across scene loads. nPreloads
            // takes the given count.
            T pooled = Prefab(typeof(T).Name, true).AddComponent<T>();
            pooled.nPreloads = preloads;
            return pooled;
        }

        static T Sound<T>(int preloads) where T : PoolObject
        {
            T pooled = Pooled<T>(preloads);
            pooled.gameObject.AddComponent<AudioSource>();
            return pooled;
        }

        static T Effect<T>() where T : PoolObject
        {
            T pooled = Pooled<T>(1);
            // Effects are preloaded one each and carry a particle system.
            pooled.gameObject.AddComponent<ParticleSystem>();
            return pooled;
        }

        static T Shot<T>(float radius) where T : PoolObject
        {
            // Shots preload two each, float without gravity and hit through a trigger sphere of
            // the given radius.
            T pooled = Pooled<T>(2);
            Body(pooled.gameObject, false);
            SphereCollider sphere = pooled.gameObject.AddComponent<SphereCollider>();
            sphere.radius = radius;
            sphere.isTrigger = true;
            return pooled;
        }

        static void BuildPool(Transform parent)
        {
            PoolManager pool = Obj("PoolManager", parent).AddComponent<PoolManager>();

            Projectile projectile = Shot<Projectile>(0.5f);
            projectile.startAccel = 1000f;
            projectile.projectileAccel = 10f;
            // The single projectile also carries its own TShirt with a confidence decrease of 5.
            projectile.gameObject.AddComponent<TShirt>().confidenceDecrease = 5f;

            SpreadShot spread = Pooled<SpreadShot>(1);
            spread.startAccel = 1000f;
            spread.projectileAccel = 10f;
            Body(spread.gameObject, false);
            // Three trigger-sphere children at local z -1.5, 0 and 1.5 each carry a TShirt, so one
            // spread shot hits across three lanes.
            for (int i = -1; i <= 1; i++)
            {
                GameObject shirt = Obj("TShirt", spread.transform, 0f, 0f, i * 1.5f);
                SphereCollider sphere = shirt.AddComponent<SphereCollider>();
                sphere.isTrigger = true;
                shirt.AddComponent<TShirt>().confidenceDecrease = 5f;
            }

            Lightning lightning = Pooled<Lightning>(1);
            lightning.startAccel = 1000f;
            lightning.lightningAccel = 10f;
            lightning.confidenceDecrease = 5f;
            Body(lightning.gameObject, false);
            lightning.gameObject.AddComponent<CapsuleCollider>().isTrigger = true;

            Meteor meteor = Shot<Meteor>(1f);
            // 1 << 8 = 256 selects only the ground layer.
            meteor.layerForTarget = 1 << GroundLayer;
            meteor.confidenceDecrease = 10f;

            StarMeteor starMeteor = Shot<StarMeteor>(1f);
            starMeteor.layerForTarget = 1 << GroundLayer;
            starMeteor.confidenceDecrease = 10f;
            starMeteor.starColours = new[] { Color.yellow, Color.cyan, Color.red };
            Obj("Mesh", starMeteor.transform).AddComponent<MeshRenderer>().material = new Material();

            MeteorTarget target = Pooled<MeteorTarget>(2);
            Body(target.gameObject, false);

            MeteorBoss bossMeteor = Shot<MeteorBoss>(1f);
            LaserTarget laserTarget = Shot<LaserTarget>(1f);
            // The laser target's trigger sphere starts disabled.
            laserTarget.GetComponent<SphereCollider>().enabled = false;

            Laser laser = Pooled<Laser>(1);
            laser.gameObject.AddComponent<LineRenderer>();
            CoopLaser coopLaser = Pooled<CoopLaser>(1);
            coopLaser.gameObject.AddComponent<LineRenderer>();
            coopLaser.colors = new[] { Color.cyan, Color.yellow };

            BrokenGlass glass = Pooled<BrokenGlass>(1);
            for (int i = 0; i < 3; i++)
            {
                // Three 0.9 by 1 by 0.1 trigger shards sit at local x -1, 0 and 1. Each gets a
                // body with gravity.
                GameObject shard = Box("Shard", new Vector3(i - 1f, 0f, 0f), new Vector3(0.9f, 1f, 0.1f), true, glass.transform);
                Body(shard, true);
            }

            // Twenty-five prefabs: seven sounds, eleven projectiles and objects, seven effects.
            // SFX2D has the most preloads, eight.
            pool.prefabs = new PoolObject[]
            {
                Sound<VO>(1), Sound<VOTutorial>(1), Sound<StarVO>(1), Sound<SFX2D>(8), Sound<SFX3D>(4), Sound<Loop>(1), Sound<Loop2D>(2),
                projectile, spread, lightning, meteor, starMeteor, target, bossMeteor, laserTarget, laser, coopLaser, glass,
                Effect<EnemyExplosion>(), Effect<LaserExplosion>(), Effect<PlanetExplode>(), Effect<BigAssExplosion>(),
                Effect<Sparks>(), Effect<Explosion>(), Effect<SmokeCloud>()
            };
        }

        static void BuildScreens(Transform parent, AudioManager audio, AudioMixerSnapshot normal, AudioMixerSnapshot noSfx)
        {
            GameObject go = Obj("ScreenManager", parent);
            ScreenManager manager = go.AddComponent<ScreenManager>();

            // This local function captures the manager object and both snapshots. Each screen is a
            // RectTransform child that is made inactive before its script is added, so it starts
            // hidden and TopScreen sees only the one that is shown.
            T Screen<T>() where T : UIScreen
            {
                GameObject screenObject = Obj(typeof(T).Name, go.transform);
                screenObject.AddComponent<RectTransform>();
                screenObject.SetActive(false);
                T screen = screenObject.AddComponent<T>();
                screen.normal = normal;
                screen.noSFX = noSfx;
                return screen;
            }

            // The first screen built is the one set as the start screen.
            manager.startScreen = Screen<BumperBRAVITIX>();
            // This screen gets the audio manager built earlier.
            Screen<BumperRadical>().audioMangager = audio;
            Screen<MainMenuScreen>();
            Screen<NameSelectScreen>();
            Screen<CheatScreen>();
            Screen<CreditsScreen>();
            Screen<PauseScreen>();
            Screen<DeathScreen>().colors = new[] { Color.red, Color.yellow, Color.cyan };

            GameScreen game = Screen<GameScreen>();
            // The game screen gets a second reticle for co-op.
            game.coop = Obj("Reticle2", game.transform).AddComponent<ReticleController>();

            LeaderBoardScreen boards = Screen<LeaderBoardScreen>();
            // The combined board gets three row templates, one under each LevelN child of Scores.
            // Each single-level board gets one template under its own Scores child.
            boards.scores = Obj("Scores", boards.transform);
            boards.scorePrefab = Row(Obj("Level1", boards.scores.transform).transform);
            boards.scorePrefab2 = Row(Obj("Level2", boards.scores.transform).transform);
            boards.scorePrefab3 = Row(Obj("Level3", boards.scores.transform).transform);
            LeaderBoard1Screen board1 = Screen<LeaderBoard1Screen>();
            board1.scorePrefab = Row(Obj("Scores", board1.transform).transform);
            LeaderBoard2Screen board2 = Screen<LeaderBoard2Screen>();
            board2.scorePrefab2 = Row(Obj("Scores", board2.transform).transform);
            LeaderBoard3Screen board3 = Screen<LeaderBoard3Screen>();
            board3.scorePrefab3 = Row(Obj("Scores", board3.transform).transform);

            BuildWinScreen(Screen<WinScreen>());

            Screen<TutorialMovement>();
            Screen<TutorialEnemies>();
            Screen<TutorialCassette>();
            Screen<TutorialGroundPound>();
            Screen<TutorialTar>();
            Screen<TutorialMeteor>();
            Screen<TutorialTime>();
            Screen<TutorialGolden>();
            Screen<TutorialBar>();

            // Both fade objects start inactive and carry an Animator.
            GameObject circle = Obj("CircleFade", go.transform);
            circle.AddComponent<CircleFade>();
            circle.AddComponent<Animator>();
            circle.SetActive(false);
            GameObject star = Obj("StarFade", go.transform);
            star.AddComponent<StarFade>();
            star.AddComponent<Animator>();
            star.SetActive(false);
        }

        /// <summary>A leaderboard row template: hidden, its clones are the rows.</summary>
        static GameObject Row(Transform list)
        {
            GameObject row = Obj("Score", list);
            ScorePreFab score = row.AddComponent<ScorePreFab>();
            // score.name can take a Text only because ScorePreFab declares its own Text member by
            // that name, which hides the object's string name.
            score.rank = Label("Rank", row.transform);
            score.name = Label("Name", row.transform);
            score.time = Label("Time", row.transform);
            score.cheater = Obj("Cheater", row.transform);
            score.cheater.SetActive(false);
            score.winner = Obj("NotACheater", row.transform);
            score.winner.SetActive(false);
            // The template is hidden so only its clones show as rows.
            row.SetActive(false);
            return row;
        }

        static void BuildWinScreen(WinScreen win)
        {
            GameObject stats = Obj("Stats", win.transform);
            // Stats is the parent of every graphic below, so this one entry hides them all
            // together.
            win.hiddenUI = new[] { stats };
            Transform Graphic(string name)
            {
                return Obj(name, stats.transform).transform;
            }
            win.title = Graphic("Title");
            win.cassettesGraphic = Graphic("CassettesGraphic");
            win.cassettesCollected = Label("Cassettes", win.cassettesGraphic);
            win.enemiesGraphic = Graphic("EnemiesGraphic");
            win.enemiesEliminated = Label("Enemies", win.enemiesGraphic);
            win.maxComboGraphic = Graphic("MaxComboGraphic");
            win.maxCombo = Label("MaxCombo", win.maxComboGraphic);
            win.goldenGraphic = Graphic("GoldenGraphic");
            win.golden = Label("Golden", win.goldenGraphic);
            win.timeLeftGraphic = Graphic("TimeLeftGraphic");
            win.timeLeft = Label("TimeLeft", win.timeLeftGraphic);
            win.totalTimeGraphic = Graphic("TotalTimeGraphic");
            win.totalTime = Label("TotalTime", win.totalTimeGraphic);
            win.rankGraphic = Graphic("RankGraphic");
            // A zero scale keeps the rank graphic invisible until it is scaled up.
            win.rankGraphic.localScale = Vector3.zero;
            win.rank = Label("Rank", win.rankGraphic);
            Obj("Horn", win.rankGraphic).AddComponent<ParticleSystem>().gameObject.AddComponent<HornShoot>();
            // The confetti prefab is kept across loads and handed to the Confetti script under the
            // rank graphic.
            GameObject confetti = Prefab("ConfettiPrefab", true);
            confetti.AddComponent<ParticleSystem>();
            Obj("Confetti", win.rankGraphic).AddComponent<Confetti>().confettiPrefab = confetti;
            // Three HornShoot particle objects exist: under the rank graphic, on the screen
            // itself, and under CreditsWin.
            Obj("Horn", win.transform).AddComponent<ParticleSystem>().gameObject.AddComponent<HornShoot>();

            win.buttons = Obj("Buttons", win.transform);
            win.nextButton = Obj("Next", win.buttons.transform);
            // The buttons and the credits block start hidden.
            win.buttons.SetActive(false);
            win.creditsWin = Obj("CreditsWin", win.transform);
            Obj("Horn", win.creditsWin.transform).AddComponent<ParticleSystem>().gameObject.AddComponent<HornShoot>();
            win.creditsWin.SetActive(false);
        }

        // ---- Scenes 1 to 6: the placeholder level ----

        static void BuildLevel(int level)
        {
            // A 5-high box centered at y -2.5 puts the floor's top at y 0. It is 40 wide and spans
            // z -20 to 880.
            GameObject floor = Box("Floor", new Vector3(0f, -2.5f, 430f), new Vector3(40f, 5f, 900f), false);
            floor.layer = GroundLayer;
            floor.AddComponent<MeshRenderer>().material = new Material();

            PlayerMovement player = BuildPlayer();
            Camera mainCam = BuildCamera(player);
            // A root-level UI camera that the HUD is parented under.
            Camera uiCam = Obj("UICamera").AddComponent<Camera>();

            // Two cannons at x -5 and 5, at the level's end depth, z 600.
            GameObject cannons = Obj("Cannons", null, 0f, 0f, LevelLength);
            Obj("Cannon", cannons.transform, -5f).AddComponent<Cannon>();
            Obj("Cannon", cannons.transform, 5f).AddComponent<Cannon>();

            GameManager manager = Obj("GameManager").AddComponent<GameManager>();
            manager.mainCam = mainCam;
            manager.uiCam = uiCam;
            manager.player = player.gameObject;
            manager.cannons = cannons;
            manager.speed = 16f;
            manager.timeLeft = 60f;
            // The game manager starts in stage5 with 60 seconds left.
            manager.currentState = GameManager.State.stage5;

            BuildHud(uiCam.transform);

            GameObject tutorial = Box("Tutorial", new Vector3(0f, 1f, 0f), new Vector3(4f, 4f, 4f), true);
            // Only scene "Level0" selects the movement tutorial. Every other level selects the bar
            // tutorial.
            tutorial.AddComponent<PopScreenTutorial>().selected = level == 0 ? PopScreenTutorial.Type.movement : PopScreenTutorial.Type.bar;

            for (int i = 1; i <= 5; i++)
            {
                // Five cassettes at z 50, 100, 150, 200 and 250.
                Box("Cassette", new Vector3(0f, 1f, i * 50f), Vector3.one, true).AddComponent<Cassette>();
            }

            var rollers = new GoldenRoller[4];
            for (int i = 0; i < 4; i++)
            {
                // Rollers at z 75, 195, 315 and 435. LevelProgress receives them in that order.
                rollers[i] = Box("GoldenRoller", new Vector3(0f, 1f, 75f + i * 120f), Vector3.one, true).AddComponent<GoldenRoller>();
            }

            GameObject enemy = Box("Enemy", new Vector3(3f, 1f, 250f), new Vector3(1f, 2f, 1f), false);
            // The Enemy tag and layer 13 let the player's 8192 mask find it. The body is kinematic
            // and without gravity, so it stays put.
            enemy.tag = "Enemy";
            enemy.layer = EnemyLayer;
            enemy.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
            Body(enemy, false, true);
            enemy.AddComponent<EnvironmentalObstacle>();
            SingleEnemy shooter = enemy.AddComponent<SingleEnemy>();
            // The enemy is turned 180 degrees about y, so the local offset (3, 0, 2) becomes (-3,
            // 0, -2). That places the launcher at world (0, 1, 248), in the player's lane.
            shooter.launcher = Obj("Launcher", enemy.transform, 3f, 0f, 2f);

            GameObject start = Obj("LevelStart");
            // The end trigger covers x -20 to 20, y -5 to 15, at z 600.
            GameObject end = Box("LevelEnd", new Vector3(0f, 5f, LevelLength), new Vector3(40f, 20f, 2f), true);
            end.AddComponent<LevelEnd>();
            // The death trigger spans y -30 to -20, below the floor, and covers its length.
            Box("LevelDeath", new Vector3(0f, -25f, 430f), new Vector3(200f, 10f, 900f), true).AddComponent<LevelDeath>();

            LevelProgress progress = Obj("LevelProgress").AddComponent<LevelProgress>();
            progress.player = player.transform;
            progress.levelStart = start.transform;
            progress.levelEnd = end.transform;
            progress.goldenRoller1 = rollers[0];
            progress.goldenRoller2 = rollers[1];
            progress.goldenRoller3 = rollers[2];
            progress.goldenRoller4 = rollers[3];

            // Runs last so that only references still left null get blanks.
            Blanks.FillAll();
        }

        static PlayerMovement BuildPlayer()
        {
            // The player starts at y 1, above the floor top at 0, with a gravity body and a
            // capsule.
            GameObject go = Obj("Player", null, 0f, 1f, 0f);
            go.tag = "Player";
            Body(go, true);
            go.AddComponent<CapsuleCollider>();
            Player player = go.AddComponent<Player>();
            PlayerMovement move = go.AddComponent<PlayerMovement>();
            player.playerMove = move;
            move.sidewaysSpeed = 10f;
            move.jumpForce = 8f;
            move.boostCooldown = true;
            move.layermask = 1 << EnemyLayer;
            move.groundedLayermask = 1 << GroundLayer;
            go.AddComponent<MidasTouch>().player = go.transform;

            // This local function builds one character: a child with an Animator and
            // AnimationEvents, plus a mesh child returned through the out parameter. The
            // character's active state is set after its parts are added.
            Animator Character(string name, bool active, out SkinnedMeshRenderer mesh)
            {
                GameObject character = Obj(name, go.transform);
                Animator animator = character.AddComponent<Animator>();
                character.AddComponent<AnimationEvents>();
                mesh = Obj(name + "Mesh", character.transform).AddComponent<SkinnedMeshRenderer>();
                character.SetActive(active);
                return animator;
            }

            // Diana is built active. Zord, Star, Morin, Random and 1899 are built inactive, and
            // each is wired to both Player and PlayerMovement.
            move.animator = player.animator = Character("Diana", true, out player.player);
            move.dianaChar = player.animator.gameObject;
            move.boomboxMesh = Obj("Boombox", move.dianaChar.transform).AddComponent<SkinnedMeshRenderer>();
            player.boombox = move.boomboxMesh.transform;

            move.animatorZord = player.animatorZord = Character("Zord", false, out player.playerZord);
            move.zordChar = player.animatorZord.gameObject;
            move.zordCharMesh = player.playerZord.gameObject;
            move.boomboxMeshZord = Obj("BoomboxZord", move.zordChar.transform);
            move.boomboxMeshZordTwo = Obj("BoomboxZordTwo", move.zordChar.transform);
            player.boomboxZord = move.boomboxMeshZord.transform;

            move.animatorStar = player.animatorStar = Character("Star", false, out player.playerStar);
            move.starChar = player.animatorStar.gameObject;
            move.starCharMesh = player.playerStar.gameObject;
            move.boomboxStar = Obj("BoomboxStar", move.starChar.transform);
            player.boomboxStar = move.boomboxStar.transform;

            move.animatorMorin = player.animatorMorin = Character("Morin", false, out player.playerMorin);
            move.morinChar = player.animatorMorin.gameObject;

            move.randomChar = player.playerRandom = Obj("Random", go.transform);
            move.randomArray = new[] { Obj("Random0", move.randomChar.transform), Obj("Random1", move.randomChar.transform) };
            move.randomChar.SetActive(false);
            move.oldChar = player.player1899 = Obj("1899", go.transform);
            move.oldChar.SetActive(false);

            // At local y -1.3 the ground point starts at world y -0.3, just below the floor top.
            move.groundPos = Obj("GroundPos", go.transform, 0f, -1.3f, 0f).transform;
            // The Target object is made at the root, not under the player.
            move.Target = Obj("Target");

            TimeScript hud = Obj("TimeScript", go.transform).AddComponent<TimeScript>();
            hud.boostBar = Obj("BoostBar", hud.transform).AddComponent<Animator>();
            hud.boostBar.gameObject.AddComponent<Image>();
            // The TimeScript object is a child of the player, with an animated Image boost bar and
            // two old-UI objects.
            hud.oldUI = new[] { Obj("OldUI0", hud.transform), Obj("OldUI1", hud.transform) };
            return move;
        }

        static Camera BuildCamera(PlayerMovement player)
        {
            // The camera starts at (0, 3, -5), behind and above the player. It has a kinematic
            // body and a trigger sphere.
            GameObject go = Obj("MainCamera", null, 0f, 3f, -5f);
            go.tag = "MainCamera";
            Camera camera = go.AddComponent<Camera>();
            Body(go, false, true);
            go.AddComponent<SphereCollider>().isTrigger = true;
            CameraScript chase = go.AddComponent<CameraScript>();
            chase.player = player;
            chase.target = player.transform;
            SmoothFollow orbit = go.AddComponent<SmoothFollow>();
            // SmoothFollow starts disabled, with one target per character so it can follow
            // whichever is active.
            orbit.enabled = false;
            orbit.target = player.animator.transform;
            orbit.targetZord = player.animatorZord.transform;
            orbit.targetStar = player.animatorStar.transform;
            orbit.targetMorin = player.animatorMorin.transform;
            orbit.targetRandom = player.randomChar.transform;
            orbit.target1899 = player.oldChar.transform;
            // The Ascii effect starts disabled.
            go.AddComponent<Ascii>().enabled = false;
            go.AddComponent<ColorCorrectionCurves>();
            go.AddComponent<Skybox>();
            go.AddComponent<EnableCameraDepthInForward>();
            return camera;
        }

        /// <summary>The HUD, drawn by the UI camera: it goes when that camera is turned off.</summary>
        static void BuildHud(Transform uiCam)
        {
            // The HUD is a child of the UI camera, which is what Show checks to hide these labels.
            GameObject go = Obj("HUD", uiCam);
            go.AddComponent<RectTransform>();
            UIManager ui = go.AddComponent<UIManager>();
            ui.time = Label("Time", go.transform);
            ui.comboText = Label("Combo", go.transform);
            ui.timeAdd = Label("TimeAdd", go.transform);
            ui.popup = Obj("Feed", go.transform).AddComponent<Canvas>();

            GameObject Feed(PopUp.Type type, string text)
            {
                // These popup prefabs are built in each level and are not kept across loads.
                GameObject popup = Prefab(type + "Popup");
                popup.AddComponent<Text>().text = text;
                PopUp feed = popup.AddComponent<PopUp>();
                feed.current = type;
                feed.fadeRate = 0.015f;
                return popup;
            }

            ui.conPosPopup = Feed(PopUp.Type.confidence, "");
            ui.conNegPopup = Feed(PopUp.Type.confidenceLower, "");
            // Only the lowered-confidence popup sets numberIncrease, to 5.
            ui.conNegPopup.GetComponent<PopUp>().numberIncrease = 5f;
            ui.speedPopup = Feed(PopUp.Type.speed, "");
            ui.slowPopup = Feed(PopUp.Type.slow, "");
            ui.goldPopup = Feed(PopUp.Type.roller, "");
            // The shadow and warp-zone popups share the time type and differ only by their fixed
            // text.
            ui.shadowPopup = Feed(PopUp.Type.time, "Shadow Diana");
            ui.warpZonePopup = Feed(PopUp.Type.time, "Warp Zone");

            ui.comboCallouts = new Image[10];
            ui.teldarenCallouts = new Image[10];
            // Ten combo callouts and ten other callouts are made, paired by index.
            for (int i = 0; i < 10; i++)
            {
                ui.comboCallouts[i] = Obj("Callout" + i, go.transform).AddComponent<Image>();
                ui.teldarenCallouts[i] = Obj("TinyTimCallout" + i, go.transform).AddComponent<Image>();
            }
        }
    }
}
