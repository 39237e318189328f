/*
 * Splash screen that waits for a Jump press, fades the bumper image to transparent over two
 * seconds, waits two real-time seconds, then loads the next scene by build index; triggered blocks
 * repeat presses.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class BRAVITIXBumper : MonoBehaviour {

	public enum Slate { Rad, BRAVITIX }
	public Slate screen;
	AsyncOperation async;
	public UnityEngine.UI.Image bumper;

	bool triggered = false;

	// Use this for initialization
	void Awake () 
	{
		Cursor.visible = false;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (Input.GetButtonDown ("Jump") && !triggered) 
		{
			triggered = true;
			StartCoroutine (FadeToBlack ());
		}
	}

	IEnumerator FadeToBlack()
	{
		bumper.DOFade(0f, 2f);
		yield return StartCoroutine (CoroutineUtil.WaitForRealSeconds (2f));
		Application.LoadLevel (Application.loadedLevel + 1);
	}
}
