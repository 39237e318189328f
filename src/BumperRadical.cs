/*
 * Second splash screen: its image and text fade in when pushed, and the first Jump press fades
 * both out over two seconds and pushes the main menu 2.5 real seconds later. Leaving the screen
 * starts the audio manager playing.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;


public class BumperRadical : UIScreen
{
    public AudioManager audioMangager;
    public Image image;
    public Text text;
    bool fading;

    public override void OnPush()
    {
        base.OnPush();
        // Cleared on every push so the screen answers Jump again when it is shown a second time.
        fading = false;

        image.DOFade(0, 1).From();
        text.DOFade(0, 1).From();
    }

    public override void OnLeave(UIScreen newScreen)
    {
        base.OnLeave(newScreen);

        audioMangager.StartPlaying();
    }



    protected override void Update()
    {
        base.Update();

        // Only the first press fades, so the main menu is pushed once.
        if (Input.GetButtonDown("Jump") && !fading)
        {
            fading = true;
            StartCoroutine(FadeToBlack());
        }
    }

    IEnumerator FadeToBlack()
    {
        image.DOFade(0, 2);
        text.DOFade(0, 2);

        yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(2.5f));

        Singleton<ScreenManager>.instance.Push<MainMenuScreen>();
    }
}
