/*
 * Opening splash screen that hides the cursor and fades its text in when pushed. It holds the text
 * six real seconds, fades it out over two, then pushes BumperRadical half a second after the fade.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;

public class BumperBRAVITIX : UIScreen
{
    public Text text;

    void Awake()
    {
        Cursor.visible = false;     
    }

    public override void OnPush()
    {
        base.OnPush();

        text.DOFade(0, 1).From();

        StartCoroutine(FadeToBlack());
    }

    IEnumerator FadeToBlack()
    {
        yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(6));

        text.DOFade(0, 2);

        yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(2.5f));

        Singleton<ScreenManager>.instance.Push<BumperRadical>();
    }
}
