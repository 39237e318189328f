/*
 * Keeps one persistent object across scene loads holding mode flags, achievement flags and the
 * saved per-level counts. Update turns achievement flags into PlayerPrefs unlock keys and derives
 * staticMode. Each UpdateLevelN stores the best count for level N, raises LevelComplete to at
 * least N+1 and saves, while UpdateRollers sums the four stored counts into totalRollers.
 */
using UnityEngine;
using XInputDotNetPure;

public class Screens : Singleton<Screens>
{
    public static Screens _instance;

    //spriteModes
    internal bool staticMode;

    //spriteModesAsci
    internal bool asciMode;
    internal bool mechMode;
    internal bool midasMode;
    internal bool hardMode;
    internal bool starMode;
    internal bool randomMode;
    internal bool speedMode;
    internal bool jumpMode;
    internal bool boostMode;
    internal bool michealBay;
    internal bool teldarenMode;
    internal bool morinMode;
    internal bool oldTimey;
    internal bool coopMode;

    //Rollers
    internal int totalRollers;

    //AchievmentVaribales
    internal bool twentycombo;
    internal bool star1Killed;
    internal bool star2Killed;
    internal bool star3Killed;
    internal bool warpZone1;

    void Awake()
    {
        if (!_instance)
        {
            _instance = this;
        }
        else
        {
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);
    }

    void Update()
    {
        if (star1Killed && star2Killed && star3Killed)
        {
            // Written every frame while all three flags hold; like the key below, it is persisted
            // by the next PlayerPrefs.Save or on application quit.
            PlayerPrefs.SetInt("La Star", 1);
        }

        if (twentycombo)
        {
            PlayerPrefs.SetInt("Random", 1);
        }

        if (randomMode || oldTimey)
        {
            // staticMode is recomputed here every frame, so a value set elsewhere lasts at most
            // until the next Update.
            staticMode = true;
        }
        else
        {
            staticMode = false;
        }
    }

    public void UpdateRollers()
    {
        // Keys never written read as 0, so before any level is finished the total is 0.
        totalRollers = PlayerPrefs.GetInt("Level0") + PlayerPrefs.GetInt("Level1") + PlayerPrefs.GetInt("Level2") + PlayerPrefs.GetInt("Level3");
    }

    public void UpdateLevel0(int collected)
    {
        // Keeps the best run: stored 5 and collected 3 leaves 5; collected 7 replaces it.
        if (collected > PlayerPrefs.GetInt("Level0"))
        {
            PlayerPrefs.SetInt("Level0", collected);
        }

        // LevelComplete only ever rises: finishing level 0 after level 2 leaves it at 3.
        if (PlayerPrefs.GetInt("LevelComplete") < 1)
        {
            PlayerPrefs.SetInt("LevelComplete", 1);
        }

        PlayerPrefs.Save();
    }

    public void UpdateLevel1(int collected)
    {
        if (collected > PlayerPrefs.GetInt("Level1"))
        {
            PlayerPrefs.SetInt("Level1", collected);
        }

        if (PlayerPrefs.GetInt("LevelComplete") < 2)
        {
            PlayerPrefs.SetInt("LevelComplete", 2);
        }

        PlayerPrefs.Save();
    }

    public void UpdateLevel2(int collected)
    {
        if (collected > PlayerPrefs.GetInt("Level2"))
        {
            PlayerPrefs.SetInt("Level2", collected);
        }

        if (PlayerPrefs.GetInt("LevelComplete") < 3)
        {
            PlayerPrefs.SetInt("LevelComplete", 3);
        }

        PlayerPrefs.Save();
    }

    public void UpdateLevel3(int collected)
    {
        if (collected > PlayerPrefs.GetInt("Level3"))
        {
            PlayerPrefs.SetInt("Level3", collected);
        }

        if (PlayerPrefs.GetInt("LevelComplete") < 4)
        {
            PlayerPrefs.SetInt("LevelComplete", 4);
        }

        PlayerPrefs.Save();
    }
}
