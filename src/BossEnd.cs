/*
 * Ends the level after the boss dies and carries a mode selection across the scene change. Awake
 * snapshots five mode flags from Screens. Init starts a three-second wait before the stage win.
 * When this object is destroyed other than on a return to the main menu, KeepUnlocks writes one
 * snapshotted mode back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossEnd : MonoBehaviour
{
    //Keeping gameplay variables unlocks
    private bool zordB;
    private bool starB;
    private bool randB;
    private bool oldB;
    private bool teldarenB;

    public GameObject enemyPrefab;

    //For the Start Position
    public void Init(Vector3 startPos)
    {
        StartCoroutine(FinishLevel());

    }

    private void Awake()
    {
        zordB = Singleton<Screens>.instance.mechMode;
        starB = Singleton<Screens>.instance.starMode;
        randB = Singleton<Screens>.instance.randomMode;
        oldB = Singleton<Screens>.instance.oldTimey;
        teldarenB = Singleton<Screens>.instance.morinMode;
    }

    /// <summary>
    /// Only the first true flag in this order is restored, and every case but the first clears
    /// mechMode. For example, with star and random both true, only starMode is set.
    /// </summary>
    public void KeepUnlocks()
    {
        if(zordB)
        {
            Singleton<Screens>.instance.mechMode = true;
        }
        else if(starB)
        {
            Singleton<Screens>.instance.mechMode = false;
            Singleton<Screens>.instance.starMode = true;
        }
        else if (randB)
        {
            Singleton<Screens>.instance.mechMode = false;
            Singleton<Screens>.instance.randomMode = true;
        }
        else if(oldB)
        {
            Singleton<Screens>.instance.mechMode = false;
            Singleton<Screens>.instance.oldTimey = true;
        }
        else if(teldarenB)
        {
            Singleton<Screens>.instance.mechMode = false;
            Singleton<Screens>.instance.morinMode = true;
        }
        else
        {
            Singleton<Screens>.instance.mechMode = false;
        }
    }

    void OnDestroy()
    {
        if (!PauseScreen.mainMenu)
        {
            KeepUnlocks();
        }
    }

    /// <summary>
    /// Waits three seconds of scaled time after Init before declaring the stage won.
    /// </summary>
    IEnumerator FinishLevel()//Finish the Level Here
    {
        yield return new WaitForSeconds(3);
        GameScreen.StageWin();
    }
}
