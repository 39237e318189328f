/*
 * Time tutorial popup: pushing freezes time, blocks player control, plays the timeTutorial
 * voice-over and switches to noSFX. Once two unscaled seconds have passed, Jump restores the
 * normal snapshot and pops the screen.
 */
using UnityEngine;

public class TutorialTime : UIScreen {

	private bool done = false;
	private float timer = 0;

	public override void OnPush()
	{
		// Reset everything here, since OnPush is sort of like a reset/recreate call
		timer = 0;
		base.OnPush();
		Time.timeScale = 0f;
		done = true;
		Singleton<GameManager>.instance.allowedToControl = false;
		Singleton<AudioManager>.instance.PlayTutorialVO (Singleton<AudioManager>.instance.timeTutorial, transform.position, transform.rotation);
		noSFX.TransitionTo (0f);
	}
	
	void Update () 
	{
		if (done)
		{
			timer += Time.unscaledDeltaTime;
		}

		if (Input.GetButtonDown ("Jump") && timer > 2f) 
		{
			normal.TransitionTo (0f);
			StartCoroutine (TutPop ());
		}
	}
}
