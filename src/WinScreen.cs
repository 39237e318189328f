/*
 * Runs the end-of-level results screen: when pushed, it freezes play, submits the run time, works
 * out a rank, starts the fireworks and plays a staged photo sequence of the player. That coroutine
 * then either shows the credits on the final level or slides in each stat with a DOTween sequence
 * that runs on unscaled time. When the sequence ends, the buttons appear and the horns and
 * confetti fire. The button handlers then start a fade into the next level, open a leaderboard,
 * restart or return to the main menu. Most branches key off currentLevel - 1, since currentLevel
 * already holds the next level's number by the time this screen shows.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;
using UnityEngine.EventSystems;
using GameSparks.Core;
using GameSparks.Api.Responses;
using GameSparks.Api.Requests;
using GameSparks;

public class WinScreen : UIScreen
{

    //Gameobjects of the words
    public Transform title, cassettesGraphic, enemiesGraphic, goldenGraphic, timeLeftGraphic, totalTimeGraphic, rankGraphic, maxComboGraphic;

    //Text of the stats
    public Text totalTime, maxCombo, timeLeft, cassettesCollected, enemiesEliminated, golden, rank;
    /// <summary>
    /// Set true on each push and false once Next is chosen.
    /// </summary>
    public static bool shootCannon = true;
    /// <summary>
    /// Set by RankCalculation before the fireworks start and then shown by the rank text scramble.
    /// It keeps its previous value when currentLevel matches no case there.
    /// </summary>
    public string rankLetter;
    /// <summary>
    /// Cleared when a fade to a level starts and set again once the fade wait has finished.
    /// </summary>
    bool triggered = true;
    public GameObject buttons, nextButton;
    GameObject shutter;
    /// <summary>
    /// True when jump, boost or speed mode was on for this run. A cheating run skips the online
    /// time submission.
    /// </summary>
    public static bool cheater;

    /// <summary>
    /// HUD objects that are hidden during the photo sequence and shown again before the stats slide
    /// in.
    /// </summary>
    public GameObject[] hiddenUI;

    public GameObject creditsWin;

    /// <summary>
    /// Cleared on leave and pop so a later visit starts as not complete.
    /// </summary>
    bool sequenceComplete = false;
    /// <summary>
    /// Holds the stats tween sequence built in FinishLineSnapShot.
    /// </summary>
    Sequence winSequence;

    protected override void Update()
    {
        base.Update();
        
        // Re-aims the camera every frame at a point half a unit right of the player, so the camera
        // moves made by the snapshots and the spin tweens still frame the player.
        GameManager.instance.mainCam.transform.LookAt(GameManager.instance.player.transform.position + Vector3.right * 0.5f);
    }

    public override void OnPush()
    {
        // Decided before anything else, because the score submission further down depends on it.
        if (Screens.instance.jumpMode || Screens.instance.boostMode || Screens.instance.speedMode){
            cheater = true;
        } else {
            cheater = false;
        }

        //make hud invisible
        for(int i = 0; i < hiddenUI.Length; i++)
        {
            hiddenUI[i].SetActive(false);
        }
        
        // For mech or zord and for star mode, the character mesh is shown and the held boombox
        // meshes are hidden, ready for the dance in FloatDown.
        if (Screens.instance.mechMode || GameManager.instance.player.GetComponent<PlayerMovement>().zord)
        {
            GameManager.instance.player.GetComponent<PlayerMovement>().boost = false;
            GameManager.instance.player.GetComponent<PlayerMovement>().zordCharMesh.SetActive(true);
            GameManager.instance.player.GetComponent<PlayerMovement>().boomboxMeshZord.SetActive(false);
            GameManager.instance.player.GetComponent<PlayerMovement>().boomboxMeshZordTwo.SetActive(false);

        } else if (Screens.instance.starMode)
        {
            GameManager.instance.player.GetComponent<PlayerMovement>().boost = false;
            GameManager.instance.player.GetComponent<PlayerMovement>().boomboxStar.SetActive(false);
            GameManager.instance.player.GetComponent<PlayerMovement>().starCharMesh.SetActive(true);
        }

        // Boost is turned off whatever the mode, including the plain character.
        GameManager.instance.player.GetComponent<PlayerMovement>().boost = false;

        base.OnPush();
        shootCannon = true;

        // Freezes play. From here on, every wait and tween in this screen uses real or unscaled
        // time.
        Time.timeScale = 0;
        GameManager.instance.uiCam.gameObject.SetActive(false);

        //update the scores
        int scoreTime = (int) (Singleton<UIManager>.instance.totalTime * 1000);

        if (!cheater)
        {
            // Posts under the level just finished, so with currentLevel 2 the key is "level1". The
            // response is only logged, and the screen does not wait for it.
            new LogEventRequest_postTime().Set_time(scoreTime).Set_level("level" + (currentLevel - 1).ToString()).Send((response) => {
                if (response.HasErrors)
                {
                    Debug.Log("Failed to updated score");
                }
                else
                {
                    Debug.Log("Successfully updated score");
                }
            });
        }
        

        //check for ranks
        RankCalculation();

        //shoot fireworks
        if (GameManager.instance.cannons != null)
        {
            StartCoroutine(ShootFireWorks());
        }

        // Removes the CameraScript component from the main camera before the snapshot moves place
        // it directly.
        if (GameManager.instance.mainCam.GetComponent<CameraScript>() != null)
        {
            Destroy(GameManager.instance.mainCam.GetComponent<CameraScript>());
        }

        // Records this run's golden count for the finished level through Screens. Only finished
        // levels 0 to 3 are handled here.
        if (currentLevel - 1 == 0)
        {
            Screens.instance.UpdateLevel0(Singleton<UIManager>.instance.endScore["Golden"]);
        } else if (currentLevel - 1 == 1)
        {
            Screens.instance.UpdateLevel1(Singleton<UIManager>.instance.endScore["Golden"]);
        } else if (currentLevel - 1 == 2)
        {
            Screens.instance.UpdateLevel2(Singleton<UIManager>.instance.endScore["Golden"]);
        } else if (currentLevel - 1 == 3)
        {
            Screens.instance.UpdateLevel3(Singleton<UIManager>.instance.endScore["Golden"]);
        }

        StartCoroutine(FinishLineSnapShot());
    }

    /// <summary>
    /// Resets the screen for its next showing: the rank graphic is shrunk to zero so its DOScale(1)
    /// grows from nothing again, the buttons are hidden until the next sequence completes, and the
    /// spawned confetti is removed.
    /// </summary>
    public override void OnLeave(UIScreen newScreen)
    {
        base.OnLeave(newScreen);

        rankGraphic.localScale = new Vector3(0, 0, 0);

        buttons.SetActive(false);

        sequenceComplete = false;

        creditsWin.SetActive(false);

        foreach (Transform child in rankGraphic)
        {
            // Instantiated copies get "(Clone)" added to the prefab name, so this matches only
            // spawned confetti. Iterating a Transform visits direct children only.
            if (child.name == "ConfettiPrefab(Clone)")
            {
                Destroy (child.gameObject);
            }
        }
    }

    /// <summary>
    /// Same reset as OnLeave, apart from the buttons and the confetti, which are left as they are.
    /// </summary>
    public override void OnPop()
    {
        base.OnPop();

        rankGraphic.localScale = new Vector3(0, 0, 0);

        sequenceComplete = false;

        creditsWin.SetActive(false);
    }

    public override void OnReturn(UIScreen previousScreen)
    {
        base.OnReturn(previousScreen);
        // Puts keyboard or gamepad focus back on Next when this screen is shown again.
        EventSystem.current.SetSelectedGameObject(nextButton);
    }

    /// <summary>
    /// Past level 4 it goes to the main menu. For a finished level 0 it fades straight into the
    /// next level, and for finished levels 1 to 3 it opens that level's leaderboard screen.
    /// </summary>
    public void OnNext()
    {
        if (UIScreen.currentLevel > 4)
        {
            PlayerVibration.instance.Reset();
            PoolManager.instance.DeSpawnAll();
            ScreenManager.instance.Push<MainMenuScreen>();
        }
        else
        {
            shootCannon = false;
            if (currentLevel - 1 == 0 || currentLevel - 1 == 4)
            {
                StartCoroutine(StartFade());
                triggered = false;
            }
            if (currentLevel - 1 == 1)
            {
                ScreenManager.instance.Push<LeaderBoard1Screen>();
            }
            if (currentLevel - 1 == 2)
            {
                ScreenManager.instance.Push<LeaderBoard2Screen>();
            }
            if (currentLevel - 1 == 3)
            {
                ScreenManager.instance.Push<LeaderBoard3Screen>();
            }
            
        }
    }

    /// <summary>
    /// Steps currentLevel back so StartFade reloads the level just played. For example,
    /// currentLevel 3 becomes 2 and "Level2" is loaded.
    /// </summary>
    public void OnRestart()
    {
        currentLevel -= 1;
        StartCoroutine(StartFade());
        triggered = false;
    }

    /// <summary>
    /// Clears pooled objects, vibration and confetti before going to the main menu, as the other
    /// exits do.
    /// </summary>
    public void OnMenu()
    {
        PlayerVibration.instance.Reset();
        PoolManager.instance.DeSpawnAll();

        rankGraphic.localScale = new Vector3(0, 0, 0);
        foreach (Transform child in rankGraphic)
        {
            if (child.name == "ConfettiPrefab(Clone)")
            {
                Destroy (child.gameObject);
            }
        }
        ScreenManager.instance.Push<MainMenuScreen>();
    }

    /// <summary>
    /// Takes four quick photo shots from offsets around the player, each 0.5 real seconds apart
    /// with a shutter sound and animation. It then moves the player to a fixed spot for the
    /// finished level, starts the dance and takes one last shot. After that it shows either the
    /// credits or the stats sequence.
    /// </summary>
    IEnumerator FinishLineSnapShot()
    {
        // The Shutter found in the scene is cached in the field that all snapshots below use.
        if(GameObject.Find("Shutter")!= null)
        {
            shutter = GameObject.Find("Shutter");
        }

        Camera.main.transform.position = new Vector3(GameManager.instance.player.transform.position.x + 1.5f, GameManager.instance.player.transform.position.y + 1, GameManager.instance.player.transform.position.z - 1); //shot 2
        Singleton<AudioManager>.instance.PlayOneShot2D(Singleton<AudioManager>.instance.cameraSnap, transform.position, Quaternion.identity);
        shutter.GetComponent<Animator>().SetTrigger("Snap");

        // Waits in real time, because timeScale is 0 and scaled waits would never end.
        yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(0.5f));

        Camera.main.transform.position = new Vector3(GameManager.instance.player.transform.position.x - 2f, GameManager.instance.player.transform.position.y + 0.5f, GameManager.instance.player.transform.position.z - 3); //shot3
        Singleton<AudioManager>.instance.PlayOneShot2D(Singleton<AudioManager>.instance.cameraSnap, transform.position, Quaternion.identity);
        shutter.GetComponent<Animator>().SetTrigger("Snap");

        yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(0.5f));

        Camera.main.transform.position = new Vector3(GameManager.instance.player.transform.position.x + 3f, GameManager.instance.player.transform.position.y + 0.3f, GameManager.instance.player.transform.position.z - 0.5f);
        Singleton<AudioManager>.instance.PlayOneShot2D(Singleton<AudioManager>.instance.cameraSnap, transform.position, Quaternion.identity);
        shutter.GetComponent<Animator>().SetTrigger("Snap");

        yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(0.5f));

        Camera.main.transform.position = new Vector3(GameManager.instance.player.transform.position.x - 0.5f, GameManager.instance.player.transform.position.y + 1f, GameManager.instance.player.transform.position.z - 2f);
        Singleton<AudioManager>.instance.PlayOneShot2D(Singleton<AudioManager>.instance.cameraSnap, transform.position, Quaternion.identity);
        shutter.GetComponent<Animator>().SetTrigger("Snap");

        yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(0.5f));

        // Objects are hidden both before and after the player is moved to the photo spot.
        GameManager.instance.player.GetComponent<Player>().HideObjects();

        // Each finished level from 0 to 5 has its own fixed player position. The camera is then
        // placed 0.5 left, 0.2 up and 2 back from the player, the same offset SpinCameraOther
        // moves toward.
        if (currentLevel - 1 == 0)
        {
            GameManager.instance.player.transform.position = new Vector3(0.52f, -46.281f, 920.56f);
            Camera.main.transform.position = new Vector3(GameManager.instance.player.transform.position.x - 0.5f, GameManager.instance.player.transform.position.y + 0.2f, GameManager.instance.player.transform.position.z - 2f);
        } else if (currentLevel - 1 == 1)
        {
            GameManager.instance.player.transform.position = new Vector3(-11.7f, -556.732f, 2781.76f);
            Camera.main.transform.position = new Vector3(GameManager.instance.player.transform.position.x - 0.5f, GameManager.instance.player.transform.position.y + 0.2f, GameManager.instance.player.transform.position.z - 2f);
        }
        else if (currentLevel - 1 == 2)
        {
            GameManager.instance.player.transform.position = new Vector3(41.8f, -142.22f, 2740.72f);
            Camera.main.transform.position = new Vector3(GameManager.instance.player.transform.position.x - 0.5f, GameManager.instance.player.transform.position.y + 0.2f, GameManager.instance.player.transform.position.z - 2f);
        } else if (currentLevel - 1 == 3)
        {
            GameManager.instance.player.transform.position = new Vector3(-33.55f, -245.228f, 3522.5f);
            Camera.main.transform.position = new Vector3(GameManager.instance.player.transform.position.x - 0.5f, GameManager.instance.player.transform.position.y + 0.2f, GameManager.instance.player.transform.position.z - 2f);
        }
        else if (currentLevel - 1 == 4)
        {
            GameManager.instance.player.transform.position = new Vector3(-4.45f, -71.921f, 1794.227f);
            Camera.main.transform.position = new Vector3(GameManager.instance.player.transform.position.x - 0.5f, GameManager.instance.player.transform.position.y + 0.2f, GameManager.instance.player.transform.position.z - 2f);
        }
        else if (currentLevel - 1 == 5)
        {
            GameManager.instance.player.transform.position = new Vector3(-67.07f, -586.81f, 2801.66f);
            Camera.main.transform.position = new Vector3(GameManager.instance.player.transform.position.x - 0.5f, GameManager.instance.player.transform.position.y + 0.2f, GameManager.instance.player.transform.position.z - 2f);
        }

        GameManager.instance.player.GetComponent<Player>().HideObjects();

        FloatDown();

        Singleton<AudioManager>.instance.PlayOneShot2D(Singleton<AudioManager>.instance.cameraSnap, transform.position, Quaternion.identity);
        shutter.GetComponent<Animator>().SetTrigger("Snap");

        yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(0.5f));

        // A finished level 4 shows the credits panel, starts the camera spin and completes at once
        // with no stat sequence.
        if (currentLevel - 1 == 4)
        {
            creditsWin.SetActive(true);
            SpinCamera();
            SequenceComplete();
        }
        else
        {
            for (int i = 0; i < hiddenUI.Length; i++)
            {
                hiddenUI[i].SetActive(true);
            }

            // morin mode replaces the computed rank only for the displayed text. The fireworks
            // were already started with the computed letter.
            if (Screens.instance.morinMode)
            {
                rankLetter = "SSX";
            }

            // The sequence runs on unscaled time, as play is frozen here.
            // Each label slides in from 2500 units off its side with an ease-in. Each number is
            // revealed with a numeral scramble that runs alongside the next label's slide-in. The
            // rank scrambles through only the letters S, A, B, C and D before settling.
            winSequence = DOTween.Sequence()
            .Append(title.DOMoveX(-2500, .2f).SetEase(Ease.InQuint).From()).OnStart(SpinCamera)
            .Append(cassettesGraphic.DOMoveX(2500, .2f).SetEase(Ease.InQuint).From())
            .AppendCallback(PlayMusicalHit)
            .Append(cassettesCollected.DOText(Singleton<UIManager>.instance.endScore["Cassettes"].ToString(), .5f, true, ScrambleMode.Numerals))
            .Join(enemiesGraphic.DOMoveX(2500, .2f).SetEase(Ease.InQuint).From())
            .AppendCallback(PlayMusicalHit)
            .Append(enemiesEliminated.DOText(Singleton<UIManager>.instance.endScore["Enemy"].ToString(), .5f, true, ScrambleMode.Numerals))
            .Join(maxComboGraphic.DOMoveX(2500, .2f).SetEase(Ease.InQuint).From())
            .AppendCallback(PlayMusicalHit)
            .Append(maxCombo.DOText(Singleton<UIManager>.instance.endScore["Max Combo"].ToString(), .5f, true, ScrambleMode.Numerals))
            .Join(goldenGraphic.DOMoveX(2500, .2f).SetEase(Ease.InQuint).From())
            .AppendCallback(PlayMusicalHit)
            .Append(golden.DOText(Singleton<UIManager>.instance.endScore["Golden"].ToString() + "/4", .5f, true, ScrambleMode.Numerals))
            .Join(timeLeftGraphic.DOMoveX(2500, .2f).SetEase(Ease.InQuint).From())
            .AppendCallback(PlayMusicalHit)
            .Append(timeLeft.DOText(GameManager.instance.timeLeft.ToString("00.00"), .5f, true, ScrambleMode.Numerals))
            .Join(totalTimeGraphic.DOMoveX(2500, .2f).SetEase(Ease.InQuint).From())
            .AppendCallback(PlayMusicalHit)
            .Append(totalTime.DOText(Singleton<UIManager>.instance.totalTime.ToString("00.00"), .5f, true, ScrambleMode.Numerals))
            .Join(rankGraphic.DOScale(1, .2f).SetEase(Ease.InQuint))
            .AppendCallback(PlayMusicalHit)
            .Append(rank.DOText(rankLetter, 0.5f, true, ScrambleMode.Custom, "SABCD"))
            .OnComplete(SequenceComplete)
            .SetUpdate(true);
        }
    }

    /// <summary>
    /// Called when the stats sequence completes or straight away on the credits path. It shows the
    /// buttons, focuses Next and fires the celebration effects.
    /// </summary>
    void SequenceComplete() {
        sequenceComplete = true;

        buttons.SetActive(true);

        EventSystem.current.SetSelectedGameObject(nextButton);

        // On the credits path only the HornShoot children of the credits panel fire. Otherwise the
        // HornShoot and Confetti children of both the rank graphic and this screen fire. Only
        // direct children are checked.
        if (currentLevel - 1 == 4) {
            foreach (Transform child in creditsWin.transform)
            {
                if (child.GetComponent<HornShoot>() != null)
                {
                    child.GetComponent<HornShoot>().TriggerIt();
                }
            }
        }

        else {
            foreach (Transform child in rankGraphic)
            {
                if (child.GetComponent<HornShoot>() != null)
                {
                    child.GetComponent<HornShoot>().TriggerIt();
                }
                if (child.GetComponent<Confetti>() != null)
                {
                    child.GetComponent<Confetti>().TriggerIt();
                }
            }

            foreach (Transform child in transform)
            {
                if (child.GetComponent<HornShoot>() != null)
                {
                    child.GetComponent<HornShoot>().TriggerIt();
                }
                if (child.GetComponent<Confetti>() != null)
                {
                    child.GetComponent<Confetti>().TriggerIt();
                }
            }
        }
        
    }

    /// <summary>
    /// Plays the cassette pickup sound from the pool. The pitch is set to 1 every time, so each hit
    /// sounds the same whatever pitch the reused pooled source last had.
    /// </summary>
    void PlayMusicalHit()
    {
        PoolObject audioclip = Singleton<AudioManager>.instance.PlayOneShot2DPool(Singleton<AudioManager>.instance.cassettePickup, transform.position, Quaternion.identity);
        audioclip.GetComponent<AudioSource>().pitch = 1;
    }

    /// <summary>
    /// Starts the dance on the animator that matches the active mode, switched to unscaled time so
    /// it plays while the game is frozen. Random and old-timey modes get no dance. In every mode
    /// the player then faces the camera, drops the boombox and the field of view is set to 70.
    /// </summary>
    void FloatDown()
    {
        if (Screens.instance.mechMode || GameManager.instance.player.GetComponent<PlayerMovement>().zord)
        {
            GameManager.instance.player.GetComponentInChildren<PlayerMovement>().animatorZord.updateMode = AnimatorUpdateMode.UnscaledTime;
            GameManager.instance.player.GetComponentInChildren<PlayerMovement>().animatorZord.SetTrigger("Dance");

        }
        else if (Screens.instance.starMode)
        {
            GameManager.instance.player.GetComponentInChildren<PlayerMovement>().animatorStar.updateMode = AnimatorUpdateMode.UnscaledTime;
            GameManager.instance.player.GetComponentInChildren<PlayerMovement>().animatorStar.SetTrigger("Dance");
        }
        else
        {

            if (Screens.instance.randomMode || Screens.instance.oldTimey)
            {
                //nothing
            } else if (Screens.instance.morinMode)
            {
                GameManager.instance.player.GetComponentInChildren<PlayerMovement>().animatorMorin.updateMode = AnimatorUpdateMode.UnscaledTime;
                GameManager.instance.player.GetComponentInChildren<PlayerMovement>().animatorMorin.SetTrigger("Dance");
            }
            else
            {
                // The update mode is set on Player's animator while the trigger goes to
                // PlayerMovement's animator.
                GameManager.instance.player.GetComponentInChildren<Player>().animator.updateMode = AnimatorUpdateMode.UnscaledTime;
                GameManager.instance.player.GetComponentInChildren<PlayerMovement>().animator.SetTrigger("Dance");
            }
        }
        GameManager.instance.player.GetComponentInChildren<Player>().LookAtCamera();
        GameManager.instance.player.GetComponentInChildren<Player>().DropBoomBox();

        GameManager.instance.mainCam.fieldOfView = 70;
    }

    /// <summary>
    /// Fades out, then loads scene "Level" plus currentLevel. For example, currentLevel 2 loads
    /// "Level2".
    /// </summary>
    IEnumerator StartFade()
    {
        // Passing true also finds inactive StarFade objects, so every one is switched on before
        // the fade starts.
        StarFade[] stars = ScreenManager.instance.gameObject.GetComponentsInChildren<StarFade>(true);

        foreach (StarFade star in stars)
        {
            star.gameObject.SetActive(true);
        }

        // Only the first StarFade found, which is active after the loop above, gets the Fade
        // trigger.
        ScreenManager.instance.gameObject.GetComponentInChildren<StarFade>().GetComponent<Animator>().SetTrigger("Fade");

        // Waits one real second for the fade before the screen and the scene are swapped.
        yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(1));

        triggered = true;
        normal.TransitionTo(0);
        PlayerVibration.instance.Reset();
        PoolManager.instance.DeSpawnAll();
        // The GameScreen is pushed and the effects are reset before the scene load call on the
        // last line.
        ScreenManager.instance.Push<GameScreen>();

        foreach (Transform child in rankGraphic)
        {
            if (child.name == "ConfettiPrefab(Clone)")
            {
                Destroy(child.gameObject);
            }
        }

        rankGraphic.localScale = new Vector3(0, 0, 0);
        
        Application.LoadLevel("Level" + UIScreen.currentLevel.ToString());
    }

    /// <summary>
    /// Fires each cannon under the cannons object with the current rank letter, 0.1 real seconds
    /// apart, so they go off in a staggered row.
    /// </summary>
    IEnumerator ShootFireWorks()
    {
        Cannon[] cannons = GameManager.instance.cannons.GetComponentsInChildren<Cannon>();

        foreach (Cannon cannon in cannons)
        {
            cannon.TriggerFireWorks(rankLetter);

            yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(.1f));
        }
    }

    /// <summary>
    /// Moves the camera linearly over 5 unscaled seconds to the right side of the player. When it
    /// arrives, SpinCameraOther moves it back to the left side, and each one starts the other, so
    /// it sways for as long as the tweens run. Update keeps it looking at the player throughout.
    /// </summary>
    void SpinCamera()
    {
        Vector3 playerPos = GameManager.instance.player.transform.position;

        GameManager.instance.mainCam.transform.DOMove(new Vector3(playerPos.x + 1.5f, playerPos.y + .2f, playerPos.z - 2), 5f).SetEase(Ease.Linear).SetUpdate(true).OnComplete(SpinCameraOther);
    }

    void SpinCameraOther()
    {
        Vector3 playerPos = GameManager.instance.player.transform.position;

        GameManager.instance.mainCam.transform.DOMove(new Vector3(playerPos.x - 0.5f, playerPos.y + .2f, playerPos.z - 2), 5f).SetEase(Ease.Linear).SetUpdate(true).OnComplete(SpinCamera);
    }

    void RankCalculation()
    {
        //SSS, SS, S, AAA, AA, A
        float currentRank = Singleton<UIManager>.instance.totalTime - ((Singleton<UIManager>.instance.endScore["Cassettes"] * .1f) + (Singleton<UIManager>.instance.endScore["Golden"] * 10) + (Singleton<GameManager>.instance.timeLeft) + Singleton<UIManager>.instance.endScore["Max Combo"]);

        // The switch uses currentLevel itself, not currentLevel - 1 as elsewhere. Each band is 10
        // wider than the one before, and anything past threshold + 50 gets B.
        switch (currentLevel) {
            case 1:
                if (Singleton<UIManager>.instance.levelOneSSSRank >= currentRank)
                {
                    rankLetter = "SSS";
                }
                else if (Singleton<UIManager>.instance.levelOneSSSRank + 10 >= currentRank)
                {
                    rankLetter = "SS";
                }
                else if (Singleton<UIManager>.instance.levelOneSSSRank + 20 >= currentRank)
                {
                    rankLetter = "S";
                }
                else if (Singleton<UIManager>.instance.levelOneSSSRank + 30 >= currentRank)
                {
                    rankLetter = "AAA";
                }
                else if (Singleton<UIManager>.instance.levelOneSSSRank + 40 >= currentRank)
                {
                    rankLetter = "AA";
                }
                else if (Singleton<UIManager>.instance.levelOneSSSRank + 50 >= currentRank)
                {
                    rankLetter = "A";
                }
                else
                {
                    rankLetter = "B";
                }

                break;
            case 2:
                if (Singleton<UIManager>.instance.levelTwoSSSRank >= currentRank)
                {
                    rankLetter = "SSS";
                }
                else if (Singleton<UIManager>.instance.levelTwoSSSRank + 10 >= currentRank)
                {
                    rankLetter = "SS";
                }
                else if (Singleton<UIManager>.instance.levelTwoSSSRank + 20 >= currentRank)
                {
                    rankLetter = "S";
                }
                else if (Singleton<UIManager>.instance.levelTwoSSSRank + 30 >= currentRank)
                {
                    rankLetter = "AAA";
                }
                else if (Singleton<UIManager>.instance.levelTwoSSSRank + 40 >= currentRank)
                {
                    rankLetter = "AA";
                }
                else if (Singleton<UIManager>.instance.levelTwoSSSRank + 50 >= currentRank)
                {
                    rankLetter = "A";
                }
                else
                {
                    rankLetter = "B";
                }

                break;
            case 3:
                if (Singleton<UIManager>.instance.levelThreeSSSRank >= currentRank)
                {
                    rankLetter = "SSS";
                }
                else if (Singleton<UIManager>.instance.levelThreeSSSRank + 10 >= currentRank)
                {
                    rankLetter = "SS";
                }
                else if (Singleton<UIManager>.instance.levelThreeSSSRank + 20 >= currentRank)
                {
                    rankLetter = "S";
                }
                else if (Singleton<UIManager>.instance.levelThreeSSSRank + 30 >= currentRank)
                {
                    rankLetter = "AAA";
                }
                else if (Singleton<UIManager>.instance.levelThreeSSSRank + 40 >= currentRank)
                {
                    rankLetter = "AA";
                }
                else if (Singleton<UIManager>.instance.levelThreeSSSRank + 50 >= currentRank)
                {
                    rankLetter = "A";
                }
                else
                {
                    rankLetter = "B";
                }

                break;
            // Level 4 always gets SSS whatever the score.
            case 4:
                rankLetter = "SSS";
                break;
            // Case 6 reuses the level three threshold. Any value with no case, such as 5, leaves
            // rankLetter unchanged.
            case 6:
                if (Singleton<UIManager>.instance.levelThreeSSSRank >= currentRank)
                {
                    rankLetter = "SSS";
                }
                else if (Singleton<UIManager>.instance.levelThreeSSSRank + 10 >= currentRank)
                {
                    rankLetter = "SS";
                }
                else if (Singleton<UIManager>.instance.levelThreeSSSRank + 20 >= currentRank)
                {
                    rankLetter = "S";
                }
                else if (Singleton<UIManager>.instance.levelThreeSSSRank + 30 >= currentRank)
                {
                    rankLetter = "AAA";
                }
                else if (Singleton<UIManager>.instance.levelThreeSSSRank + 40 >= currentRank)
                {
                    rankLetter = "AA";
                }
                else if (Singleton<UIManager>.instance.levelThreeSSSRank + 50 >= currentRank)
                {
                    rankLetter = "A";
                }
                else
                {
                    rankLetter = "B";
                }

                break;
        }
    }
}
