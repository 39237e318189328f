/*
 * Cassette tutorial popup: pushing freezes time, blocks player control, plays the cassettes
 * voice-over and switches to the noSFX snapshot. After two seconds, Jump restores the normal
 * snapshot and pops the screen.
 */
using UnityEngine;

public class TutorialCassette : UIScreen {
	private bool done = false;
	private float timer = 0;

	public override void OnPush()
	{
		// Reset everything here, since OnPush is sort of like a reset/recreate call
		timer = 0;
		base.OnPush();
		Time.timeScale = 0.0f;
		done = true;
		Singleton<GameManager>.instance.allowedToControl = false;
		Singleton<AudioManager>.instance.PlayTutorialVO (Singleton<AudioManager>.instance.cassettesTutorial, transform.position, transform.rotation);
		noSFX.TransitionTo (0f);
	}


	void Update () {
		if (done)
		{
			// Unscaled time is required because timeScale is zero; scaled deltaTime would leave
			// the timer at 0.
			timer += Time.unscaledDeltaTime;
		}

		if (Input.GetButtonDown ("Jump") && timer > 2f) 
		{
			normal.TransitionTo (0f);
			StartCoroutine (TutPop ());
		}
	}
}
