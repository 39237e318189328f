/*
 * A singleton holding the run's state. Confidence runs from 0 to 125 and sets one of five stages.
 * Each frame Update turns the stage into a multiplier, speed total, camera FOV and saturation,
 * checks for time running out and drains confidence over time. Increase and Decrease re-check the
 * stage and play a speed cue when it changes.
 */
using UnityEngine;
using UnityEngine.VR;

public class GameManager : Singleton<GameManager>
{
    public Camera mainCam;
    public Camera uiCam;

    /// <summary>
    /// Starts at the maximum; IncreaseConfidence and DecreaseConfidence keep it within 0 to 125.
    /// </summary>
    public float confidence = 125f;
    public float multiplier = 1f;

    float sat;
    public float camDist;
    float fovCam;

    public float speed;
    public float speedTotal;

    public GameObject cannons;

    public GameObject player;

    public bool allowedToControl;

    public float timeLeft;

    public float uiMultiplier;

    public bool maxSpeed;
    /// <summary>
    /// Seconds counted toward the next passive confidence drain.
    /// </summary>
    public float confidenceTimer;

    public bool prototype;

    public enum State
    {
        stage1,
        stage2,
        stage3,
        stage4,
        stage5,
    };
    public State currentState;

    void Start()
    {
        HideTransitions();
    }

    void Update()
    {
        // CheckSpeedTotal runs before CheckMultiplier, so for one frame after a stage change
        // speedTotal uses the old multiplier.
        CheckSpeedTotal();
        CheckMultiplier();
        SetFOVandSaturation();
        CheckTime();
        ConfidenceLoss();
    }

    public void HideTransitions()
    {
        if (!prototype)
        {
            // Passing true includes inactive children, so every fade object is found and hidden.
            CircleFade[] circleFades = Singleton<ScreenManager>.instance.gameObject.GetComponentsInChildren<CircleFade>(true);

            foreach(CircleFade circle in circleFades)
            {
                circle.gameObject.SetActive(false);
            }

            StarFade[] starFades = Singleton<ScreenManager>.instance.gameObject.GetComponentsInChildren<StarFade>(true);

            foreach (StarFade star in starFades)
            {
                star.gameObject.SetActive(false);
            }
        }        
    }

    public void IncreaseTime(float increaseTime)
    {
        timeLeft += increaseTime;
    }

    //CONFIDENCE STAGES

    public void IncreaseConfidence(float increaseConfidence)
    {
        confidence += increaseConfidence;
        // The stage is chosen before clamping, so an overshoot still reaches stage5; e.g. 120 + 10
        // = 130 picks stage5, then confidence is set to 125.
        CheckConfidencePos();

        if (confidence > 125f)
        {
            confidence = 125f;
        }
    }

    public void DecreaseConfidence(float decreaseConfidence)
    {
        confidence -= decreaseConfidence;
        // E.g. from 80 in stage4, a decrease of 10 gives 70, moves to stage3 and calls SlowDown.
        CheckConfidenceNeg();

        if (confidence < 0f)
        {
            confidence = 0f;
        }
    }

    /// <summary>
    /// Maps the stage to its settings; e.g. stage3 gives multiplier 3, FOV 100 and camera distance
    /// 1.66. Only stage5 sets maxSpeed.
    /// </summary>
    void CheckMultiplier()
    {
        if (currentState == State.stage1)
        {
            multiplier = 1;
            sat = 0.1f;
            uiMultiplier = 0;
            fovCam = 70;
            camDist = 2f;
            maxSpeed = false;
        }
        else if (currentState == State.stage2)
        {
            multiplier = 2;
            sat = 0.5f;
            uiMultiplier = 1;
            fovCam = 85;
            camDist = 1.83f;
            maxSpeed = false;
        }
        else if (currentState == State.stage3)
        {
            multiplier = 3;
            sat = 1;
            uiMultiplier = 2;
            fovCam = 100;
            camDist = 1.66f;
            maxSpeed = false;
        }
        else if (currentState == State.stage4)
        {
            multiplier = 4;
            sat = 4;
            uiMultiplier = 3;
            fovCam = 115;
            camDist = 1.15f;
            maxSpeed = false;
        }
        else if (currentState == State.stage5)
        {
            multiplier = 5;
            sat = 10;
            uiMultiplier = 4;
            fovCam = 130;
            camDist = 1.33f;
            maxSpeed = true;
        }
    }

    void CheckSpeedTotal()
    {
        if (!Singleton<Screens>.instance.speedMode)
        {
            // E.g. stage3 with speed 10 gives 3 * 4 + 10 = 22; speed mode doubles it to 44.
            speedTotal = (multiplier * 4f) + speed;
        }
        else
        {
            speedTotal = ((multiplier * 4f) + speed) * 2;
        }
    }

    void SetFOVandSaturation()
    {
        if (mainCam.GetComponent<CameraScript>() != null)
        {
            if (mainCam.GetComponent<CameraScript>().impactBool == true)
            {
                // During an impact both cameras ease toward 50 degrees five times faster than the
                // normal ease toward the stage FOV.
                uiCam.fieldOfView = Mathf.Lerp(uiCam.fieldOfView, 50f, Time.deltaTime * 5f);
                mainCam.fieldOfView = Mathf.Lerp(mainCam.fieldOfView, 50f, Time.deltaTime * 5f);
            }
            else
            {
                uiCam.fieldOfView = Mathf.Lerp(uiCam.fieldOfView, fovCam, Time.deltaTime);
                mainCam.fieldOfView = Mathf.Lerp(mainCam.fieldOfView, fovCam, Time.deltaTime);
            }

            if (Singleton<Screens>.instance.oldTimey)
            {
                if (currentState == State.stage5)
                {
                    mainCam.GetComponent<UnityStandardAssets.ImageEffects.ColorCorrectionCurves>().saturation = 0;
                }
                else
                {
                    // Old-timey mode lowers saturation as the stage rises: 1, 0.5, about 0.33,
                    // 0.25, and 0 at stage5.
                    mainCam.GetComponent<UnityStandardAssets.ImageEffects.ColorCorrectionCurves>().saturation = (1f / multiplier);
                }
            }
            else
            {
                mainCam.GetComponent<UnityStandardAssets.ImageEffects.ColorCorrectionCurves>().saturation = sat;
            }
        }
    }

    void CheckTime()
    {
        if(timeLeft <= 0f)
        {
            if (prototype)
            {
                Application.LoadLevel(0);
            }
            else
            {
                player.GetComponent<Player>().Death();
            }
        }
    }

    public void CheckConfidencePos()
    {
        // The first matching band wins: 25 to 50 is stage2, 50 to 75 stage3, 75 to 100 stage4, 100
        // and up stage5. Below 25, or in a band already current, nothing changes.
        if (confidence < 50f && confidence >= 25f && currentState != State.stage2)
        {
            currentState = State.stage2;
            SpeedUp();
        }
        else if (confidence <= 75f && confidence >= 50f && currentState != State.stage3)
        {
            currentState = State.stage3;
            SpeedUp();
        }
        else if (confidence < 100f && confidence >= 75f && currentState != State.stage4)
        {
            currentState = State.stage4;
            SpeedUp();
        }
        else if (confidence >= 100f && currentState != State.stage5)
        {
            currentState = State.stage5;
            SpeedUp();
        }
        else
        {
            
        }
    }

    public void CheckConfidenceNeg()
    {
        // Falling bands: 0 to 25 is stage1 up to 75 to 100 for stage4; this check never picks
        // stage5. Shared edges go to the lower stage, e.g. exactly 50 picks stage2 here but stage3
        // in CheckConfidencePos.
        if (confidence <= 25f && confidence >= 0f && currentState != State.stage1)
        {
            currentState = State.stage1;
            SlowDown();
        }
        else if (confidence <= 50f && confidence >= 25f && currentState != State.stage2)
        {
            currentState = State.stage2;
            SlowDown();
        }
        else if (confidence <= 75f && confidence >= 50f && currentState != State.stage3)
        {
            currentState = State.stage3;
            SlowDown();
        }
        else if (confidence < 100f && confidence >= 75f && currentState != State.stage4)
        {
            currentState = State.stage4;
            SlowDown();
        }
        else
        {

        }
    }

    void SpeedUp()
    {
        if (Singleton<Screens>.instance.oldTimey)
        {
            Singleton<TimeScript>.instance.SpeedUp();
        }
        Singleton<UIManager>.instance.SpawnSpeedFeed();
        PoolObject confUpSound = Singleton<AudioManager>.instance.PlayOneShot2DPool(Singleton<AudioManager>.instance.confidenceUp, Vector3.zero, Quaternion.identity);
        // PlayOneShot2DPool gave the cue a random pitch; setting it back to 1 makes it always play
        // at normal pitch.
        confUpSound.GetComponent<AudioSource>().pitch = 1f;
    }

    void SlowDown()
    {
        if (Singleton<Screens>.instance.oldTimey)
        {
            Singleton<TimeScript>.instance.SlowDown();
        }
        Singleton<UIManager>.instance.SpawnSlowFeed();
        PoolObject confDownSound = Singleton<AudioManager>.instance.PlayOneShot2DPool(Singleton<AudioManager>.instance.confidenceDown, Vector3.zero, Quaternion.identity);
        confDownSound.GetComponent<AudioSource>().pitch = 1f;
    }

    public void ConfidenceLoss()
    {
        // Scaled delta time, so the drain nearly stops while time scale is near zero.
        confidenceTimer += Time.deltaTime;

        if (confidenceTimer > 5f)
        {
            // Every five seconds confidence drops by 5 and the stage is re-checked; e.g. 27
            // becomes 22, which means stage1.
            confidence -= 5f;
            confidenceTimer = 0;
            CheckConfidenceNeg();

            if (confidence < 0f)
            {
                confidence = 0f;
            }
        }
    }
}
