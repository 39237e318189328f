/*
 * Runs the in-level HUD each frame. It drains GameManager.timeLeft at a rate set by how much is
 * left, pulses and reddens the clock when time is low, starts and stops a looping countdown sound,
 * tints the speed lines and scrolls the boost bar texture. When comboImage is set, it also decays
 * the combo and enemy timers and shows the matching callouts. Other code raises combo, comboTimer,
 * enemy, enemyTimer, boostBar and speedLinesBoost; this class counts the timers down and zeroes
 * combo and enemy when they expire. Start must run before Combo, since it creates the endScore
 * keys and hides every callout. Each Spawn method adds one popup prefab under the popup canvas.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

using DG.Tweening;

public class UIManager : Singleton<UIManager>
{
    //Time
    private bool timePluseBool = true;
    public Text time;
    public GameObject timeContainer;
    public Image timeVine;
    /// <summary>
    /// Working copy of timeVine's colour; TimePluse changes its alpha and Update writes it back
    /// each frame.
    /// </summary>
    public Color timeAlpha;

    //Speed
    public Material boostBarMat;
    public MeshRenderer boostBarObj;
    /// <summary>
    /// With speedLinesBoost on, the speed lines turn cyan above 150 and red otherwise; Update also
    /// divides this value by 525 for the bar's texture offset.
    /// </summary>
    public float boostBar = 500;
    public float boostBarMax = 500;
    /// <summary>
    /// Copied to boostBarObj.sortingOrder every frame, so changing it at runtime takes effect on
    /// the next Update.
    /// </summary>
    public int sortingLayer;
    public Image speedLines;
    public Color speedAlpha;
    public bool speedLinesBoost;

    //UIPopUps
    public Canvas popup;
    public GameObject timePopup;
    public GameObject conPosPopup;
    public GameObject conNegPopup;
    public GameObject speedPopup;
    public GameObject slowPopup;
    public GameObject goldPopup;
    public GameObject shadowPopup;
    public GameObject warpZonePopup;

    internal float levelOneSSSRank;
    internal float levelTwoSSSRank;
    internal float levelThreeSSSRank;
    internal float totalTime;

    /// <summary>
    /// Created in Start with four keys at 0; Combo raises "Max Combo" to the highest combo reached.
    /// </summary>
    internal Dictionary<string, int> endScore;

    //Combo
    internal int combo;
    internal int enemy;
    public float enemyTimer;
    public float comboTimer;
    public float comboTimerMax = 3;
    public Image comboImage;
    public Text comboText;
    public Text timeAdd;
    public Image[] comboCallouts;
    public Image[] teldarenCallouts;

    //CountDown
    public PoolObject countDown;
    /// <summary>
    /// Set together with countDown when the loop starts, so the loop starts once per stay in the
    /// 1-to-2-second band and is despawned once on leaving it.
    /// </summary>
    internal bool alreadyCounting;

    void Start()
    {
        totalTime = 0;
        // Captures timeVine's inspector colour so later alpha changes keep its RGB; speedAlpha is
        // rebuilt in Update regardless.
        speedAlpha = speedLines.color;
        timeAlpha = timeVine.color;
        endScore = new Dictionary<string, int>();
        endScore["Enemy"] = 0;
        endScore["Golden"] = 0;
        endScore["Cassettes"] = 0;
        endScore["Max Combo"] = 0;

        //combo callouts
        comboCallouts[0].DOFade(0, 0);
        comboCallouts[1].DOFade(0, 0);
        comboCallouts[2].DOFade(0, 0);
        comboCallouts[3].DOFade(0, 0);
        comboCallouts[4].DOFade(0, 0);
        comboCallouts[5].DOFade(0, 0);
        comboCallouts[6].DOFade(0, 0);
        comboCallouts[7].DOFade(0, 0);
        comboCallouts[8].DOFade(0, 0);
        comboCallouts[9].DOFade(0, 0);
        teldarenCallouts[0].DOFade(0, 0);
        teldarenCallouts[1].DOFade(0, 0);
        teldarenCallouts[2].DOFade(0, 0);
        teldarenCallouts[3].DOFade(0, 0);
        teldarenCallouts[4].DOFade(0, 0);
        teldarenCallouts[5].DOFade(0, 0);
        teldarenCallouts[6].DOFade(0, 0);
        teldarenCallouts[7].DOFade(0, 0);
        teldarenCallouts[8].DOFade(0, 0);
        teldarenCallouts[9].DOFade(0, 0);
    }

    void Update()
    {
        // Read once before draining, so the band chosen and the text shown both use this frame's
        // starting value.
        float timeNum = GameManager.instance.timeLeft;
        // Uses scaled time, so it stops growing while the time scale is zero.
        totalTime += Time.deltaTime;

        boostBarObj.sortingOrder = sortingLayer;
        // Billboards the clock toward the main camera each frame.
        timeContainer.transform.LookAt(Camera.main.transform);
        // The clock runs slower when low: under 1 second it drains at 0.3 of real time, under 10
        // seconds at 0.8, from 10 up at full speed.
        if (timeNum < 1)
        {
            Singleton<GameManager>.instance.timeLeft -= Time.deltaTime * 0.3f;
            time.color = Color.red;
            TimePluse();
        }

        else if (timeNum < 2)
        {
            Singleton<GameManager>.instance.timeLeft -= Time.deltaTime * 0.8f;
            time.color = Color.red;
            TimePluse();

            // The loop starts only in the band from 1 up to 2 seconds. Below 1 nothing stops it,
            // so it keeps playing; at 2 or more, the branches below despawn it.
            if (alreadyCounting == false && countDown == null)
            {
                countDown = AudioManager.instance.PlayLoop2D(AudioManager.instance.countDown, transform.position, transform.rotation, transform);
                countDown.GetComponent<AudioSource>().pitch = 1f;
                alreadyCounting = true;
            }
        }

        else if (timeNum < 3)
        {
            // The bands from 2 to 3 and from 3 to 10 behave the same: 0.8 drain, a red pulsing
            // clock, and the countdown loop stopped.
            Singleton<GameManager>.instance.timeLeft -= Time.deltaTime * 0.8f;
            time.color = Color.red;
            TimePluse();

            if (countDown != null && alreadyCounting == true)
            {
                PoolManager.instance.DeSpawn(countDown);
                countDown = null;
                alreadyCounting = false;
            }
        }

        else if(timeNum < 10)
        {
            Singleton<GameManager>.instance.timeLeft -= Time.deltaTime * 0.8f;
            time.color = Color.red;
            TimePluse();

            if (countDown != null && alreadyCounting == true)
            {
                PoolManager.instance.DeSpawn(countDown);
                countDown = null;
                alreadyCounting = false;
            }
        }

        else if(timeNum >= 10)
        {
            Singleton<GameManager>.instance.timeLeft -= Time.deltaTime;
            time.color = Color.white;
            // TimePluseReset eases the clock back to scale 1 and fades the vine, so leaving the
            // low-time bands settles the pulse.
            TimePluseReset();

            if (countDown != null && alreadyCounting == true)
            {
                PoolManager.instance.DeSpawn(countDown);
                countDown = null;
                alreadyCounting = false;
            }
        }
        
        // Writes back the alpha that TimePluse or TimePluseReset moved this frame.
        timeVine.color = timeAlpha;

        // Two integer digits and one decimal: 3.14 shows as "03.1" and 12.34 as "12.3".
        time.text = timeNum.ToString("00.0");

        if (speedLinesBoost && boostBar > 150)
        {
            speedAlpha.a = 1f;
            speedAlpha.r = 0f;
            speedAlpha.g = 255f;
            speedAlpha.b = 255f;
        }

        else if (speedLinesBoost && boostBar <= 150)
        {
            speedAlpha.a = 1f;
            speedAlpha.r = 255f;
            speedAlpha.g = 0f;
            speedAlpha.b = 0f;
        }

        else
        {
            // Without boost, the lines are white, with alpha at GameManager.uiMultiplier divided
            // by 8.
            speedAlpha.a = GameManager.instance.uiMultiplier / 8;
            speedAlpha.r = 255f;
            speedAlpha.g = 255f;
            speedAlpha.b = 255f;
        }

        speedLines.color = speedAlpha;

        // The bar texture scrolls vertically with the boost: 500 gives an offset of about 0.952
        // and 0 gives 0.
        boostBarMat.SetTextureOffset("_MainTex", new Vector2(0, (boostBar / 525)));
        
        // Combo, with its timers and callouts, runs only when comboImage is assigned.
        if (comboImage != null)
        {
            Combo();
        }
    }
    //SpawnPopUps
    public void SpawnConFeed()
    {
        // Each popup is instantiated at the canvas's position and rotation, then parented to it;
        // no reference to it is kept here.
        GameObject popUp = Instantiate(conPosPopup, popup.gameObject.transform.position, popup.gameObject.transform.rotation);
        popUp.transform.SetParent(popup.gameObject.transform);
    }

    public void SpawnConNegFeed()
    {
        GameObject popUp = Instantiate(conNegPopup, popup.gameObject.transform.position, popup.gameObject.transform.rotation);
        popUp.transform.SetParent(popup.gameObject.transform);
    }

    public void SpawnSpeedFeed()
    {
        GameObject popUp = Instantiate(speedPopup, popup.gameObject.transform.position, popup.gameObject.transform.rotation);
        popUp.transform.SetParent(popup.gameObject.transform);
    }

    public void SpawnSlowFeed()
    {
        GameObject popUp = Instantiate(slowPopup, popup.gameObject.transform.position, popup.gameObject.transform.rotation);
        popUp.transform.SetParent(popup.gameObject.transform);
    }
    
    public void SpawnGoldFeed()
    {
        GameObject popUp = Instantiate(goldPopup, popup.gameObject.transform.position, popup.gameObject.transform.rotation);
        popUp.transform.SetParent(popup.gameObject.transform);
    }

    public void SpawnShadowFeed()
    {
        GameObject popUp = Instantiate(shadowPopup, popup.gameObject.transform.position, popup.gameObject.transform.rotation);
        popUp.transform.SetParent(popup.gameObject.transform);
    }
    
    public void SpawnWarpZoneFeed()
    {
        GameObject popUp = Instantiate(warpZonePopup, popup.gameObject.transform.position, popup.gameObject.transform.rotation);
        popUp.transform.SetParent(popup.gameObject.transform);
    }

    /// <summary>
    /// Called every frame while time is under 10. It grows the clock toward 1.5 and raises the vine
    /// alpha, then shrinks the clock to 1 and fades the vine, flipping timePluseBool at each end.
    /// </summary>
    public void TimePluse()
    {
        if (timePluseBool)
        {
            // At 60 fps the factor is 20/60, so each frame closes a third of the gap: from scale
            // 1, the gap goes 0.5, 0.333, 0.222.
            timeContainer.transform.localScale = Vector3.Lerp(timeContainer.transform.localScale, new Vector3(1.5f, 1.5f, 1.5f), Time.deltaTime * 20);
            timeAlpha.a = Mathf.Lerp(timeAlpha.a, 1, Time.deltaTime * 4);

            // Unity's Vector3 equality allows a tiny difference, so the lerp, which only
            // approaches its target, eventually counts as arrived and flips direction.
            if (timeContainer.transform.localScale == new Vector3(1.5f, 1.5f, 1.5f))
            {
                timePluseBool = false;
            }
        }

        else
        {
            // Shrinking uses half the grow rate and the fade a rate of 2, so the pulse rises
            // faster than it falls.
            timeContainer.transform.localScale = Vector3.Lerp(timeContainer.transform.localScale, new Vector3(1.0f, 1.0f, 1.0f), Time.deltaTime * 10);
            timeAlpha.a = Mathf.Lerp(timeAlpha.a, 0, Time.deltaTime * 2);

            if (timeContainer.transform.localScale == new Vector3(1.0f, 1.0f, 1.0f))
            {
                timePluseBool = true;
            }
        }
    }

    /// <summary>
    /// Matches the shrink phase of TimePluse, and leaves timePluseBool true once settled, so the
    /// next low-time pulse starts by growing.
    /// </summary>
    public void TimePluseReset()
    {
        timeContainer.transform.localScale = Vector3.Lerp(timeContainer.transform.localScale, new Vector3(1.0f, 1.0f, 1.0f), Time.deltaTime * 10);
        timeAlpha.a = Mathf.Lerp(timeAlpha.a, 0, Time.deltaTime * 2);

        if (timeContainer.transform.localScale == new Vector3(1.0f, 1.0f, 1.0f))
        {
            timePluseBool = true;
        }
    }

    public void Combo()
    {
        comboImage.gameObject.transform.LookAt(Camera.main.transform);
        // The ring is shown or hidden from the timer value before this frame's decrement.
        if (comboTimer <= 0)
        {
            comboImage.gameObject.SetActive(false);
        }
        else
        {
            comboImage.gameObject.SetActive(true);
        }

        if (comboTimer > 0)
        {
            comboTimer -= Time.deltaTime;
        }
        else
        {
            // Zeroed on each frame the timer has run out: comboTimer 0.01 minus a 0.016 frame
            // gives -0.006, and combo resets on the next frame.
            combo = 0;
        }

        // Checked every frame, so "Max Combo" already holds the highest value seen before any
        // reset.
        if (endScore["Max Combo"] < combo)
        {
            endScore["Max Combo"] = combo;
        }

        // Example: comboTimer 1.5 with comboTimerMax 3 fills half the ring.
        comboImage.fillAmount = comboTimer / comboTimerMax;
        comboText.text = "x" + combo;

        // Thresholds are cumulative: a combo of 12 shows callouts 0 to 4 at once. morinMode
        // swaps to the alternate set.
        if (Singleton<Screens>.instance.morinMode != true)
        {
            if (combo > 30)
            {//Unbelievable!!!
                // A zero-duration fade shows the callout at once; this repeats every frame while
                // combo stays above the threshold.
                comboCallouts[9].DOFade(1, 0);
            }

            if (combo > 25)
            {//Nemesis
                comboCallouts[8].DOFade(1, 0);
            }

            if (combo > 20)
            {//Destroyer   
                comboCallouts[7].DOFade(1, 0);
                // Screens.Update turns this flag into the saved "Random" unlock key.
                Singleton<Screens>.instance.twentycombo = true;
            }

            if (combo > 16)
            {//Ultra
                comboCallouts[6].DOFade(1, 0);
            }

            if (combo > 13)
            {//Mega
                comboCallouts[5].DOFade(1, 0);
            }

            if (combo > 10)
            {//Super
                comboCallouts[4].DOFade(1, 0);
            }

            if (combo > 8)
            {//Wicked
                comboCallouts[3].DOFade(1, 0);
            }

            if (combo > 5)
            {//Radical
                comboCallouts[2].DOFade(1, 0);
            }

            if (combo > 3)
            {//Sick
                comboCallouts[1].DOFade(1, 0);
            }

            if (combo > 0)
            {//Nice
                comboCallouts[0].DOFade(1, 0);
            }

            // At zero, both callout sets fade out over 1 second, so none stays visible whichever
            // set was in use.
            if (combo == 0)
            {
                comboCallouts[0].DOFade(0, 1);
                comboCallouts[1].DOFade(0, 1);
                comboCallouts[2].DOFade(0, 1);
                comboCallouts[3].DOFade(0, 1);
                comboCallouts[4].DOFade(0, 1);
                comboCallouts[5].DOFade(0, 1);
                comboCallouts[6].DOFade(0, 1);
                comboCallouts[7].DOFade(0, 1);
                comboCallouts[8].DOFade(0, 1);
                comboCallouts[9].DOFade(0, 1);
                teldarenCallouts[0].DOFade(0, 1);
                teldarenCallouts[1].DOFade(0, 1);
                teldarenCallouts[2].DOFade(0, 1);
                teldarenCallouts[3].DOFade(0, 1);
                teldarenCallouts[4].DOFade(0, 1);
                teldarenCallouts[5].DOFade(0, 1);
                teldarenCallouts[6].DOFade(0, 1);
                teldarenCallouts[7].DOFade(0, 1);
                teldarenCallouts[8].DOFade(0, 1);
                teldarenCallouts[9].DOFade(0, 1);
            }
        }

        else
        {
            if (combo > 30)
            {//Unbelievable!!!
                // Same thresholds as above, applied to teldarenCallouts.
                teldarenCallouts[9].DOFade(1, 0);
            }

            if (combo > 25)
            {//Nemesis
                teldarenCallouts[8].DOFade(1, 0);
            }

            if (combo > 20)
            {//Destroyer   
                teldarenCallouts[7].DOFade(1, 0);
                Singleton<Screens>.instance.twentycombo = true;
            }

            if (combo > 16)
            {//Ultra
                teldarenCallouts[6].DOFade(1, 0);
            }

            if (combo > 13)
            {//Mega
                teldarenCallouts[5].DOFade(1, 0);
            }

            if (combo > 10)
            {//Super
                teldarenCallouts[4].DOFade(1, 0);
            }

            if (combo > 8)
            {//Wicked
                teldarenCallouts[3].DOFade(1, 0);
            }

            if (combo > 5)
            {//Radical
                teldarenCallouts[2].DOFade(1, 0);
            }

            if (combo > 3)
            {//Sick
                teldarenCallouts[1].DOFade(1, 0);
            }

            if (combo > 0)
            {//Nice
                teldarenCallouts[0].DOFade(1, 0);
            }

            if (combo == 0)
            {
                teldarenCallouts[0].DOFade(0, 1);
                teldarenCallouts[1].DOFade(0, 1);
                teldarenCallouts[2].DOFade(0, 1);
                teldarenCallouts[3].DOFade(0, 1);
                teldarenCallouts[4].DOFade(0, 1);
                teldarenCallouts[5].DOFade(0, 1);
                teldarenCallouts[6].DOFade(0, 1);
                teldarenCallouts[7].DOFade(0, 1);
                teldarenCallouts[8].DOFade(0, 1);
                teldarenCallouts[9].DOFade(0, 1);
            }
        }

        if (enemyTimer > 0)
        {
            // enemy and its timer work like combo and comboTimer, but show a "+enemy" label: enemy
            // 3 shows "+3" until enemyTimer runs out.
            enemyTimer -= Time.deltaTime;
        }
        else
        {
            enemy = 0;
        }

        // Checked after the decrement, so the label hides on the same frame the timer reaches 0.
        if (enemyTimer <= 0)
        {
            timeAdd.gameObject.SetActive(false);
        }
        else
        {
            timeAdd.text = "+" + enemy;
            timeAdd.gameObject.SetActive(true);
        }
    }
}
