using UnityEngine;

//game screen !!!!!!!!!!!!!!
// pretty much all the stuff


public class GameScreen : UIScreen
{
    public ReticleController coop;                  //2nd player reticle
    public GameObject background;                   //tiling sprite infinite repeating background
    public GameObject background2;                  //2nd tiling sprite background

    public static UnityEngine.Audio.AudioMixerSnapshot noSFXSnapshot;           //for the mixer

    //get the snapshot. this is used to set all sfx values to 0, this fades out the sfx sound
    void Start()
    {
        // noSFX is copied into a static field so static code can reach the snapshot without an
        // instance.
        noSFXSnapshot = noSFX;
    }
    //called when screen is loaded
    public override void OnPush()
    {
        base.OnPush();
        // The second reticle starts only when coopMode is set.
        if (Singleton<Screens>.instance.coopMode == true)       //if coop is on, turn on the 2nd ret
            coop.StartCoop();

        PauseScreen.mainMenu = false;                           //always set main menu to false, just incase its true
        background.SetActive(false);                            //set the backgrounds, so it doesnt draw on the side
        background2.SetActive(false);

        // The level name is built from currentLevel, e.g. 2 gives "Level2". Loading starts with
        // time frozen and control off, and OnReturn later sets them.
        Application.LoadLevel("Level" + UIScreen.currentLevel.ToString());       //load the level based on the ui currentlevel (from level select)

        Time.timeScale = 0;                         //set the timeScale to 0, so the world freezes
        Singleton<GameManager>.instance.allowedToControl = false;       //noo cant move the player
    }

    public override void OnLeave(UIScreen newScreen)
    {
        base.OnLeave(newScreen);

        PlayerVibration.instance.Reset();           //reset just in case
        coop.StopCoop();                            //turn off the coop

        // Covering this screen freezes the world and locks input until OnReturn.
        Time.timeScale = 0;                         //set timeScale to 0, so the world freezes
        Singleton<GameManager>.instance.allowedToControl = false;   //cant move the player
    }

    public override void OnReturn(UIScreen previousScreen)
    {
        base.OnReturn(previousScreen);

        PlayerVibration.instance.Reset();           //reset because x.x

        Time.timeScale = 1;                         //return thingd to normal

        // Control comes back on return only in staticMode or when the player's animator is active.
        // Otherwise allowedToControl stays false.
        if (Singleton<Screens>.instance.staticMode == true)             //if static mode is on, the we can control the player from the start
        {
            Singleton<GameManager>.instance.allowedToControl = true;
        }
        else if (Singleton<GameManager>.instance.player.GetComponentInChildren<Animator>().isActiveAndEnabled == true)     //if player isnt static, check to see if the players 
        {                                                                                                                   //animator is active, if its on then we can control the players
            Singleton<GameManager>.instance.allowedToControl = true;
        }
        if (Singleton<Screens>.instance.coopMode == true)       //coop mode is on, re-enable the ret.
            coop.StartCoop();
    }

    public override void OnPop()
    {
        base.OnPop();
        coop.StopCoop();                            //stop the coop
    }

    public static void Restart()                    //restart the level
    {
        PlayerVibration.instance.Reset();           
        // Pooled objects are despawned before the new GameScreen and level load, so nothing from
        // the old run stays around.
        PoolManager.instance.DeSpawnAll();          //de-spawns all objects, so that there will be no weird collistions
        // Ascii amount goes back to 0 because the death screen tweened it to 1.
        Camera.main.GetComponent<AsciiImageEffect.Ascii>().amount = 0f;     //this is because if player dies and tries again he will spawn in with somewhat of a ascii anumation. this gets rid of that
        Singleton<ScreenManager>.instance.Push<GameScreen>();       //push the game screen onto the ui screen stack
        Application.LoadLevel("Level" + UIScreen.currentLevel.ToString());   //load the level
    }

    public static void StageDeath()             //when the player dies
    {
        // Find is run twice, and the second lookup only runs if the overlay still exists and is
        // active, since Find skips inactive objects.
        if (GameObject.Find("GameOverlay") != null)     //if the eye is on, turn it off so we can see deaded
        {
            GameObject.Find("GameOverlay").SetActive(false);
        }
        PlayerVibration.instance.Reset();           
        // Time is frozen before the death screen is pushed, and DeathScreen's animation uses
        // unscaled time so it still plays.
        Time.timeScale = 0;                         //no moving or jumping or going anywhere!
        PoolManager.instance.DeSpawnAll();          //de-spawn all objects
        Singleton<GameManager>.instance.player.GetComponent<Player>().HideObjects();    //hide player
        Singleton<ScreenManager>.instance.Push<DeathScreen>();      //push on the death screen
    }

    public static void StageWin()               //when the player completes a level
    {
        PlayerVibration.instance.Reset();

        if (GameObject.Find("GameOverlay") != null)     //if the eye is on, turn it off so we can see win
        {
            GameObject.Find("GameOverlay").SetActive(false);
        }

        Singleton<GameManager>.instance.uiCam.gameObject.SetActive(false);      //turn off the ui cam (this also removes the eye effect)
        Time.timeScale = 0;                         //no jumping or going anywhere!

        // currentLevel is advanced on win. Any later restart loads "Level" plus the new number.
        UIScreen.currentLevel += 1;                 //move currentlevel by 1, so when player goes back to the level screen, it will move to the next level

        PlayerVibration.instance.Reset();

        PoolManager.instance.DeSpawnAll();          //de-spawn all objects
        Singleton<ScreenManager>.instance.Push<WinScreen>();        //push on the win scree :D
    }

    protected override void Update()
    {
        base.Update();
        // Read every frame, as a press lasts one frame. Pause opens only while the player has
        // control, so it can't be opened during death, win or an intro.
        if (Input.GetButtonDown("Start") && Singleton<GameManager>.instance.allowedToControl == true)   //if pause button, and can move, move to pause screen
        {
            Singleton<ScreenManager>.instance.Push<PauseScreen>();
        }
    }
}
