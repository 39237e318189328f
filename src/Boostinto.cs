/*
 * Each time the object starts or is enabled, waits five real seconds, then fades its Image to
 * transparent over two seconds, ignoring Time.timeScale.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;

public class Boostinto : MonoBehaviour {

	// Use this for initialization
	void Start () {
        StartCoroutine(Fade());
	}

    void OnEnable()
    {
        StartCoroutine(Fade());
    }

    IEnumerator Fade()
    {
       

        yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(5));
        gameObject.GetComponent<Image>().DOFade(0, 2).SetUpdate(true);
       
    }
}
