using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;

//CONGRATULATIONS! you have died!
public class DeathScreen : UIScreen
{
    public Text title;                       //these are for any animations we wanna add
    public Text next;
    public Image skull;

    /// <summary>
    /// true means a fade may start. It is cleared on the first Jump press so repeated presses
    /// cannot start more coroutines and restarts.
    /// </summary>
    private bool triggered = true;          //start fade has been triggered
    private bool forward = true;            //( ͡° ͜ʖ ͡°) animation is moving forward
    public Color[] colors;                  //colors the animation can flash to

    private float timer;                    //timer for the animation

    //called when the screen is loaded
    public override void OnPush()
    {
        base.OnPush();
        // The scratch sound plays once each time the screen is pushed.
        Singleton<AudioManager>.instance.PlayOneShot2D(Singleton<AudioManager>.instance.deathScratch, transform.position, transform.rotation);       //turn on the scratch sound

        // The ascii effect is turned on so the tween below has something visible to drive.
        Singleton<GameManager>.instance.mainCam.GetComponent<AsciiImageEffect.Ascii>().enabled = true;      //ascii is always enabled

        //sets the asciimode to have full ascii's, so that the player wont have a empy screen when game is paused
        DOTween.To(() =>
        {
            // Camera.main is read fresh on every tween step, so the tween targets whichever camera
            // is main at that moment.
            return Camera.main.GetComponent<AsciiImageEffect.Ascii>().amount;
        },
        x =>
        {
            Camera.main.GetComponent<AsciiImageEffect.Ascii>().amount = x;
        },
        1f, .5f).SetEase(Ease.InExpo).SetUpdate(true);

    }


    protected override void Update()
    {
        base.Update();
        //if user hits the jump button, and it hasnt been triggered (and theres only one trigger) then start fade
        if (Input.GetButtonDown("Jump") && triggered)
        {
            StartCoroutine(StartFade());
            triggered = false;
        }

        // Unscaled time is used because timeScale is 0 on death. At x6 one squish half-cycle lasts
        // about 1/6 s, since timer goes from 0 to 1.
        timer += Time.unscaledDeltaTime * 6;         //timer, unscaled so it runs while paused. 6 speed up animation

        if (forward)        //bunch of variables that set up the squish effect in the animation. also flashes a random color when it squishes out
        {
            title.gameObject.transform.localScale = Vector3.Lerp(new Vector3(1,1,1), new Vector3(2, 2, 2), timer);
            skull.gameObject.transform.localScale = Vector3.Lerp(new Vector3(5, 5, 5), new Vector3(3, 3, 3), timer);
            next.gameObject.transform.localScale = Vector3.Lerp(new Vector3(1, 1, 1), new Vector3(1.5f, 1.5f, 1.5f), timer);

            // When a half-cycle finishes, colors are picked at random from colors, so the array
            // must not be empty. Resetting the timer to 0 reverses the squish.
            if (timer >= 1)
            {
                title.color = colors[Random.Range(0, colors.Length)];
                next.color = colors[Random.Range(0, colors.Length)];
                skull.color = colors[Random.Range(0, colors.Length)];
                forward = false;
                timer = 0;
            }
        }
        else
        {
            title.gameObject.transform.localScale = Vector3.Lerp(new Vector3(2, 2, 2), new Vector3(1, 1, 1), timer);
            skull.gameObject.transform.localScale = Vector3.Lerp(new Vector3(3, 3, 3), new Vector3(5, 5, 5), timer);
            next.gameObject.transform.localScale = Vector3.Lerp(new Vector3(1.5f, 1.5f, 1.5f), new Vector3(1, 1, 1), timer);

            if (timer >= 1)
            {
                title.color = colors[Random.Range(0, colors.Length)];
                next.color = colors[Random.Range(0, colors.Length)];
                skull.color = colors[Random.Range(0, colors.Length)];
                forward = true;
                timer = 0;
            }
        }
    }

    //coroutine that fades out the screen once player hits the jump button
    IEnumerator StartFade()
    {
        //turns on the circle fade objects, like how the main menu does it
        foreach (CircleFade circle in Singleton<ScreenManager>.instance.gameObject.GetComponentsInChildren<CircleFade>(true))
        {
            // Inactive fades are included so hidden circle objects are switched on before the
            // trigger fires.
            circle.gameObject.SetActive(true);
        }
        Singleton<ScreenManager>.instance.gameObject.GetComponentInChildren<CircleFade>().GetComponent<Animator>().SetTrigger("Fade");

        // Real seconds are used because the game is paused. The one-second wait lets the fade
        // cover the screen before the level reloads.
        yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(1));       //wait a sec
        
        triggered = true;                   //reset the trigger
        GameScreen.Restart();               //call restart
    }
}
