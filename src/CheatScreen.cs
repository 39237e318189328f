/*
 * Shows a screen of check boxes that turn game modes on and off. Each mode is a flag on the shared
 * Screens singleton. Each button handler flips its flag only once an unlock condition holds,
 * either a roller count from Screens.totalRollers or a PlayerPrefs key. Update runs every frame:
 * it refreshes the rollers, hides the lock overlay of each unlocked option and copies each flag
 * onto its check mark. So the handlers only change state and Update draws it. Mech, star, random,
 * 1899 and TinyTim behave as a group in which pressing one while another is on switches to it
 * alone.
 */
using UnityEngine;
using UnityEngine.UI;

//cheat, mode, settings, option screen (what do people call it?)
//pretty much just a bunch of check boxes, that allows us to config
//what mode is on and off
public class CheatScreen : UIScreen 
{
    /// <summary>
    /// Each option has a lock overlay that Update hides once the option is unlocked, and a check
    /// mark that Update shows while its flag is set.
    /// </summary>
    public GameObject lockAsci;
    public GameObject checkAsci;

    public GameObject lockHard;
    public GameObject checkHard;

    public GameObject lockMidas;
    public GameObject checkMidas;

    public GameObject lockMech;
    public GameObject checkMech;

    public GameObject lockStar;
    public GameObject checkStar;

    public GameObject lockRandom;
    public GameObject checkRandom;

    public GameObject lockSpeed;
    public GameObject checkSpeed;

    public GameObject lockJump;
    public GameObject checkJump;

    public GameObject lockBoost;
    public GameObject checkBoost;

    /// <summary>
    /// MichealBay and TinyTim have no lock object, because their handlers have no unlock condition.
    /// </summary>
    public GameObject checkMichealBay;

    public GameObject checkTinyTim;

    public GameObject lock1899;
    public GameObject check1899;

    public GameObject lockCoop;
    public GameObject checkCoop;

    /// <summary>
    /// Pops this screen off the ScreenManager stack, the same action Update takes on the "Back"
    /// input.
    /// </summary>
    public void OnBackButton()
    {
        Singleton<ScreenManager>.instance.Pop();
    }

    //if asci is pressed, set asciMode to false or true
    public void OnAsciButton()
    {
        // Roller thresholds are 4 for asci, 8 for midas, 12 for mech and 16 for hard. Update
        // repeats these numbers to hide the locks, so a change here must be made there too or the
        // lock and the button will disagree.
        if (Singleton<Screens>.instance.totalRollers >= 4)
        {
            Singleton<Screens>.instance.asciMode = !Singleton<Screens>.instance.asciMode;
        }
    }

    public void OnSpeedButton()
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so speed stays locked until
        // LevelComplete is at least 1. The later gates need more than 1 for jump, 2 for boost and
        // 3 for 1899.
        if (PlayerPrefs.GetInt ("LevelComplete") > 0) 
        {
            Singleton<Screens>.instance.speedMode = !Singleton<Screens>.instance.speedMode;
        }
    }

    public void OnBoostButton()
    {
        if (PlayerPrefs.GetInt ("LevelComplete") > 2) 
        {
            Singleton<Screens>.instance.boostMode = !Singleton<Screens>.instance.boostMode;
        }
    }

    public void OnJumpButton()
    {
        if (PlayerPrefs.GetInt ("LevelComplete") > 1) 
        {
            Singleton<Screens>.instance.jumpMode = !Singleton<Screens>.instance.jumpMode;
        }
    }

    public void On1899Button ()
    {
        if (PlayerPrefs.GetInt ("LevelComplete") > 3) 
        {
            // If any other group mode is on, those modes are cleared and oldTimey is forced true
            // instead of toggled. For example, with mechMode on, a press sets mechMode false and
            // oldTimey true. Only when no other group mode is on does the press toggle oldTimey,
            // and that toggle can switch it off.
            if (Singleton<Screens>.instance.mechMode == true || Singleton<Screens>.instance.starMode == true || Singleton<Screens>.instance.randomMode == true || Singleton<Screens>.instance.morinMode == true) 
            {
                Singleton<Screens>.instance.mechMode = false;
                Singleton<Screens>.instance.starMode = false;
                Singleton<Screens>.instance.morinMode = false;
                Singleton<Screens>.instance.randomMode = false;

                Singleton<Screens>.instance.oldTimey = true;
            } 
            else 
            {
                Singleton<Screens>.instance.oldTimey = !Singleton<Screens>.instance.oldTimey;
            }
        }
    }
    public void OnCoopButton()
    {
        // Coop is gated by the ShadowFound key and sits outside the group, so it combines with any
        // other mode.
        if (PlayerPrefs.GetInt ("ShadowFound") > 0) 
        {
            Singleton<Screens>.instance.coopMode = !Singleton<Screens>.instance.coopMode;
        }
    }
    //if midas is pressed, set midasMode to false or true
    public void OnMidasButton()
    {
        if (Singleton<Screens>.instance.totalRollers >= 8)
        {
            Singleton<Screens>.instance.midasMode = !Singleton<Screens>.instance.midasMode;
        }
    }

    //if mech is pressed, set mechMode to false or true
    public void OnMechButton()
    {
        if (Singleton<Screens>.instance.totalRollers >= 12)
        {
            // Same group rule as On1899Button: if another group mode is on, mechMode is forced
            // true and the rest are cleared.
            if (Singleton<Screens>.instance.starMode == true || Singleton<Screens>.instance.randomMode == true  || Singleton<Screens>.instance.oldTimey == true  || Singleton<Screens>.instance.morinMode == true) 
            {
                Singleton<Screens>.instance.mechMode = true;
                Singleton<Screens>.instance.randomMode = false;
                Singleton<Screens>.instance.starMode = false;
                Singleton<Screens>.instance.morinMode = false;

                Singleton<Screens>.instance.oldTimey = false;

            } 
            else 
            {
                Singleton<Screens>.instance.mechMode = !Singleton<Screens>.instance.mechMode;
            }
        }
    }

    //if hardMode is pressed, set hardMode to false or true
    public void OnHardcoreButton()
    {
        if (Singleton<Screens>.instance.totalRollers >= 16)
        {
            Singleton<Screens>.instance.hardMode = !Singleton<Screens>.instance.hardMode;
        }
    }

    //if star is pressed, set starMode to false or true
    public void OnStarButton()
    {
        // The star gate tests for exactly 1, not greater than 0, so a stored value of 2 would keep
        // the option locked. Update uses the same test for lockStar.
        if (PlayerPrefs.GetInt ("La Star") == 1) 
        {
            if (Singleton<Screens>.instance.mechMode == true || Singleton<Screens>.instance.randomMode == true || Singleton<Screens>.instance.oldTimey == true || Singleton<Screens>.instance.morinMode == true) 
            {
                Singleton<Screens>.instance.mechMode = false;
                Singleton<Screens>.instance.randomMode = false;
                Singleton<Screens>.instance.starMode = true;

                Singleton<Screens>.instance.oldTimey = false;
                Singleton<Screens>.instance.morinMode = false;
            } 
            else 
            {
                Singleton<Screens>.instance.starMode = !Singleton<Screens>.instance.starMode;
            }
        }
    }

    //if random is pressed, set randomMode to false or true
    public void OnRandomButton()
    {
        // Random is gated the same way as star, by an exact value of 1 under its own key, and
        // follows the same group rule.
        if (PlayerPrefs.GetInt ("Random") == 1) 
        {
            if (Singleton<Screens>.instance.mechMode == true || Singleton<Screens>.instance.starMode == true || Singleton<Screens>.instance.oldTimey == true || Singleton<Screens>.instance.morinMode == true)   
            {
                Singleton<Screens>.instance.starMode = false;
                Singleton<Screens>.instance.mechMode = false;
                Singleton<Screens>.instance.randomMode = true;

                Singleton<Screens>.instance.oldTimey = false;
                Singleton<Screens>.instance.morinMode = false;
            }
            else 
            {
                Singleton<Screens>.instance.randomMode = !Singleton<Screens>.instance.randomMode;
            }
        }
    }

    /// <summary>
    /// Has no unlock gate and is not in the group, so it toggles freely alongside every other mode.
    /// </summary>
    public void OnMichealBay ()
    {
        Singleton<Screens>.instance.michealBay = !Singleton<Screens>.instance.michealBay;
    }

    /// <summary>
    /// The TinyTim button drives morinMode. It has no unlock gate but does follow the group rule:
    /// it forces morinMode true if any of the other four group modes is on.
    /// </summary>
    public void OnTinyTim ()
    {
        if (Singleton<Screens>.instance.mechMode == true || Singleton<Screens>.instance.starMode == true || Singleton<Screens>.instance.oldTimey == true || Singleton<Screens>.instance.randomMode == true)
        {
            Singleton<Screens>.instance.mechMode = false;
            Singleton<Screens>.instance.starMode = false;
            Singleton<Screens>.instance.randomMode = false;

            Singleton<Screens>.instance.oldTimey = false;
            Singleton<Screens>.instance.morinMode = true;
        } 
        else 
        {
            Singleton<Screens>.instance.morinMode = !Singleton<Screens>.instance.morinMode;
        }
    }

    protected override void Update()
    {
        base.Update();
        // Runs before the roller checks below, so those checks read whatever totalRollers holds
        // after this call.
        Singleton<Screens>.instance.UpdateRollers();
        // Pressing F1 writes unlock values and saves them. LevelComplete 4 passes every
        // LevelComplete gate, and "La Star" and "Random" at 1 pass their exact-match gates. The
        // lock checks below run in the same frame, so those locks disappear at once. The
        // roller-gated options are not affected.
        if (Input.GetKeyDown (KeyCode.F1)) 
        {
            PlayerPrefs.SetInt ("Random", 1);
            PlayerPrefs.SetInt ("La Star", 1);
            PlayerPrefs.SetInt ("ShadowFound", 1);
            PlayerPrefs.SetInt ("LevelComplete", 4);
            PlayerPrefs.SetInt ("WarpZone1", 1);
            PlayerPrefs.SetInt ("Level0", 4);
            PlayerPrefs.SetInt ("Level1", 4);
            PlayerPrefs.SetInt ("Level2", 4);
            PlayerPrefs.SetInt ("Level3", 4);
            PlayerPrefs.Save ();
        }
        if (Input.GetButtonDown("Back"))
        {
            Singleton<ScreenManager>.instance.Pop();
        }
        // Locks are only ever deactivated here and never reactivated, so a lock hidden once stays
        // hidden while this screen object exists.
        if (Singleton<Screens>.instance.totalRollers >= 4)
        {
            lockAsci.SetActive(false);
        }
        if (Singleton<Screens>.instance.totalRollers >= 8)
        {
            lockMidas.SetActive(false);
        }
        if (Singleton<Screens>.instance.totalRollers >= 12)
        {
            lockMech.SetActive(false);
        }
        if (Singleton<Screens>.instance.totalRollers >= 16)
        {
            lockHard.SetActive(false);
        }
        if (PlayerPrefs.GetInt ("La Star") == 1) 
        {
            lockStar.SetActive(false);
        }
        if (PlayerPrefs.GetInt ("Random") == 1) 
        {
            lockRandom.SetActive(false);
        }
        if (PlayerPrefs.GetInt("LevelComplete") > 0)
        {
            lockSpeed.SetActive(false);
        }
        if (PlayerPrefs.GetInt("LevelComplete") > 1)
        {
            lockJump.SetActive(false);
        }
        if (PlayerPrefs.GetInt("LevelComplete") > 2)
        {
            lockBoost.SetActive(false);
        }
        if (PlayerPrefs.GetInt("LevelComplete") > 3)
        {
            lock1899.SetActive(false);
        }
        if (PlayerPrefs.GetInt("ShadowFound") > 0)
        {
            lockCoop.SetActive(false);
        }

        // Every check mark is set both on and off each frame. This lets it follow its flag even
        // when the flag is cleared by another button's group rule.
        if (Singleton<Screens>.instance.asciMode)
        {
            checkAsci.SetActive(true);
        }
        else if (!Singleton<Screens>.instance.asciMode)
        {
            checkAsci.SetActive(false);
        }

        if (Singleton<Screens>.instance.mechMode)
        {
            checkMech.SetActive(true);
        }
        else
        {
            checkMech.SetActive(false);
        }
        if (Singleton<Screens>.instance.midasMode)
        {
            checkMidas.SetActive(true);
        }
        else
        {
            checkMidas.SetActive(false);
        }
        if (Singleton<Screens>.instance.hardMode)
        {
            checkHard.SetActive(true);
        }
        else
        {
            checkHard.SetActive(false);
        }
        if (Singleton<Screens>.instance.starMode)
        {
            checkStar.SetActive(true);
        }
        else
        {
            checkStar.SetActive(false);
        }
        if (Singleton<Screens>.instance.randomMode)
        {
            checkRandom.SetActive(true);
        }
        else
        {
            checkRandom.SetActive(false);
        }
        if (Singleton<Screens>.instance.speedMode)
        {
            checkSpeed.SetActive(true);
        }
        else
        {
            checkSpeed.SetActive(false);
        }
        if (Singleton<Screens>.instance.jumpMode)
        {
            checkJump.SetActive(true);
        }
        else
        {
            checkJump.SetActive(false);
        }
        if (Singleton<Screens>.instance.boostMode)
        {
            checkBoost.SetActive(true);
        }
        else
        {
            checkBoost.SetActive(false);
        }
        if (Singleton<Screens>.instance.michealBay)
        {
            checkMichealBay.SetActive(true);
        }
        else
        {
            checkMichealBay.SetActive(false);
        }
        // The TinyTim check mark shows morinMode, the flag that OnTinyTim toggles.
        if (Singleton<Screens>.instance.morinMode)
        {
            checkTinyTim.SetActive(true);
        }
        else
        {
            checkTinyTim.SetActive(false);
        }
        // The 1899 check mark shows oldTimey, the flag that On1899Button sets.
        if (Singleton<Screens>.instance.oldTimey)
        {
            check1899.SetActive(true);
        }
        else
        {
            check1899.SetActive(false);
        }
        if (Singleton<Screens>.instance.coopMode)
        {
            checkCoop.SetActive(true);
        }
        else
        {
            checkCoop.SetActive(false);
        }

    }
}
