/*
 * Tutorial popup: pushing freezes time, blocks control, plays the boostTutorial voice-over and
 * switches to noSFX. A negative Boost axis pops it at any time, with no delay, while Left Control
 * pops it only after two unscaled seconds.
 */
using UnityEngine;

public class TutorialEnemies : UIScreen {
	private bool done = false;
	private float timer = 0;

	public override void OnPush()
	{
		// Reset everything here, since OnPush is sort of like a reset/recreate call
		base.OnPush();
		timer = 0;
		Time.timeScale = 0.0f;
		done = true;
		Singleton<GameManager>.instance.allowedToControl = false;
		Singleton<AudioManager>.instance.PlayTutorialVO (Singleton<AudioManager>.instance.boostTutorial, transform.position, transform.rotation);
		noSFX.TransitionTo (0f);
	}


	void Update () {
		if (done)
		{
			timer += Time.unscaledDeltaTime;
		}

		if (Input.GetAxis ("Boost") < 0f || (Input.GetKeyDown(KeyCode.LeftControl) && timer > 2f)) 
		{
			normal.TransitionTo (0f);
			StartCoroutine(TutPop ());
		}
	}
}
