using UnityEngine;

public class TutorialMovement : UIScreen 
{
	public bool done = false;
	public float timer = 0;

	public override void OnPush()
	{
		// Reset everything here, since OnPush is sort of like a reset/recreate call
		timer = 0;
		base.OnPush();
		done = true;
		Time.timeScale = 0.0f;
		Singleton<GameManager>.instance.allowedToControl = false;
		Singleton<AudioManager>.instance.PlayTutorialVO (Singleton<AudioManager>.instance.moveTutorial, transform.position, transform.rotation);
		noSFX.TransitionTo (0f);
	}

	void Update () 
	{
		if (done)
		{
			timer += Time.unscaledDeltaTime;
		}

		// Any nonzero horizontal input dismisses the screen, but only after two seconds so the
		// voice-over starts first.
		if ((Input.GetAxis ("Horizontal") > 0 || Input.GetAxis ("Horizontal") < 0) && timer > 2f) 
		{
			// Cleared so a held direction pops the screen once.
			done = false;
			timer = 0;
			normal.TransitionTo (0f);
			StartCoroutine(TutPop ());
		}
	}
}
