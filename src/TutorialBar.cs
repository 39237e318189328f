using UnityEngine;

public class TutorialBar : UIScreen {

	public bool done = false;
	public float timer = 0;

	/// <summary>
	/// Unlike the other tutorials, this one keeps a tiny nonzero timeScale, so the game creeps
	/// instead of fully stopping.
	/// </summary>
	public override void OnPush()
	{
		// Reset everything here, since OnPush is sort of like a reset/recreate call
		timer = 0;
		base.OnPush();
		done = true;
		Time.timeScale = 0.0001f;
		Singleton<GameManager>.instance.allowedToControl = false;
		noSFX.TransitionTo (0f);
	}
	
	void Update () 
	{
		if (done)
		{
			// Uses unscaled time so the timer advances while the game is paused.
			timer += Time.unscaledDeltaTime;
		}

		// The two-second delay keeps a held or repeated jump press from closing the pop-up
		// immediately.
		if (Input.GetButtonDown ("Jump") && timer > 2f) 
		{
			normal.TransitionTo (0f);
			StartCoroutine(TutPop ());
		}
	}
}
