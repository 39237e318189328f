using UnityEngine;

public class TutorialGroundPound : UIScreen {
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
		noSFX.TransitionTo (0f);
	}


	void Update () {
		if (done)
		{
			timer += Time.unscaledDeltaTime;
		}

		// A positive Boost axis closes the screen at once; only LeftShift waits out the two-second
		// delay.
		if (Input.GetAxis ("Boost") > 0f || (Input.GetKeyDown(KeyCode.LeftShift) && timer > 2f)) 
		{
			normal.TransitionTo (0f);
			StartCoroutine(TutPop ());
		}
	}
}
