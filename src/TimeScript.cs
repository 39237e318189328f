/*
 * Drives a player's boost HUD. Each frame it hides two legacy UI objects when oldTimey is set,
 * sets the boost bar animator's Cooldown or Boost flag from the parent PlayerMovement, and fills
 * the bar image with UIManager's boostBar divided by boostBarMax, so 30 of 100 gives 0.3.
 * CheckConfidencePos and CheckConfidenceNeg map GameManager confidence onto stage states and fire
 * the speed-up or slow-down animator triggers only when the stage actually changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimeScript : Singleton<TimeScript>
{
    public Animator boostArrow;
    public Animator boostStages;
    public Animator boostBar;

    /// <summary>
    /// Update reads indexes 0 and 1 directly, so this array needs at least two entries whenever
    /// oldTimey can be set.
    /// </summary>
    public GameObject[] oldUI;


    void Update()
    {
        if (Singleton<Screens>.instance.oldTimey)
        {
            oldUI[0].SetActive(false);
            oldUI[1].SetActive(false);
        }

        //checks cooldown and boost for animations
        if (!gameObject.GetComponentInParent<PlayerMovement>().boostCooldown)
        {
            // Cooldown is raised when boostCooldown is false. The two flags are cleared together
            // only in the final branch, so each flag stays set for as long as one of the earlier
            // branches keeps running.
            boostBar.SetBool("Cooldown", true);
        }
        else if (gameObject.GetComponentInParent<PlayerMovement>().boost)
        {
            boostBar.SetBool("Boost", true);
        }
        else
        {
            boostBar.SetBool("Boost", false);
            boostBar.SetBool("Cooldown", false);
        }

        //updates fill amount
        boostBar.GetComponent<Image>().fillAmount = Singleton<UIManager>.instance.boostBar / Singleton<UIManager>.instance.boostBarMax;
    }

    public void CheckConfidencePos()
    {
        // Bands are 25 to under 50 for stage2, 50 to 75 for stage3, 75 to under 100 for stage4,
        // and 100 and up for stage5. The first band whose stage differs wins, so confidence 75 in
        // stage2 goes to stage3, but in stage3 it goes to stage4. Values below 25 change nothing.
        if (Singleton<GameManager>.instance.confidence < 50 && Singleton<GameManager>.instance.confidence >= 25 && Singleton<GameManager>.instance.currentState != GameManager.State.stage2)
        {
            Singleton<GameManager>.instance.currentState = GameManager.State.stage2;
            SpeedUp();
        }
        else if (Singleton<GameManager>.instance.confidence <= 75 && Singleton<GameManager>.instance.confidence >= 50 && Singleton<GameManager>.instance.currentState != GameManager.State.stage3)
        {
            Singleton<GameManager>.instance.currentState = GameManager.State.stage3;
            SpeedUp();
        }
        else if (Singleton<GameManager>.instance.confidence < 100 && Singleton<GameManager>.instance.confidence >= 75 && Singleton<GameManager>.instance.currentState != GameManager.State.stage4)
        {
            Singleton<GameManager>.instance.currentState = GameManager.State.stage4;
            SpeedUp();
        }
        else if (Singleton<GameManager>.instance.confidence >= 100 && Singleton<GameManager>.instance.currentState != GameManager.State.stage5)
        {
            Singleton<GameManager>.instance.currentState = GameManager.State.stage5;
            SpeedUp();
        }
    }

    public void CheckConfidenceNeg()
    {
        // Bands run 0–25, 25–50, 50–75 inclusive, and 75 to under 100, tested lowest first. So
        // confidence 25 in stage3 drops straight to stage1, skipping stage2, while negative values
        // or 100 and over change nothing.
        if (Singleton<GameManager>.instance.confidence <= 25 && Singleton<GameManager>.instance.confidence >= 0 && Singleton<GameManager>.instance.currentState != GameManager.State.stage1)
        {
            Singleton<GameManager>.instance.currentState = GameManager.State.stage1;
            SlowDown();
        }
        else if (Singleton<GameManager>.instance.confidence <= 50 && Singleton<GameManager>.instance.confidence >= 25 && Singleton<GameManager>.instance.currentState != GameManager.State.stage2)
        {
            Singleton<GameManager>.instance.currentState = GameManager.State.stage2;
            SlowDown();
        }
        else if (Singleton<GameManager>.instance.confidence <= 75 && Singleton<GameManager>.instance.confidence >= 50 && Singleton<GameManager>.instance.currentState != GameManager.State.stage3)
        {
            Singleton<GameManager>.instance.currentState = GameManager.State.stage3;
            SlowDown();
        }
        else if (Singleton<GameManager>.instance.confidence < 100 && Singleton<GameManager>.instance.confidence >= 75 && Singleton<GameManager>.instance.currentState != GameManager.State.stage4)
        {
            Singleton<GameManager>.instance.currentState = GameManager.State.stage4;
            SlowDown();
        }
    }

    public void SlowDown()
    {
        boostArrow.SetTrigger("ConfidenceLoss");
        boostStages.SetTrigger("StageDown");
    }

    public void SpeedUp()
    {
        boostArrow.SetTrigger("ConfidenceGain");
        boostStages.SetTrigger("StageUp");
    }
}
