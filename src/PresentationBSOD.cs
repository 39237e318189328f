/*
 * Shows a full-screen BSOD object the first time the player enters this trigger, freezing time and
 * despawning pooled objects; pressing Jump then loads level 4 by name.
 */
using UnityEngine;
using AsciiImageEffect;

public class PresentationBSOD : MonoBehaviour
{
	public GameObject BSOD;

	bool triggered = false;

	void OnTriggerEnter (Collider coll)
	{
		if (coll.gameObject.tag == "Player")
		{
			if (!triggered)
			{
				triggered = true;
				// Input polling still works in Update with time scale 0, so the Jump check keeps
				// working.
				Time.timeScale = 0.0f;
				UIScreen.currentLevel = 4;
				PlayerVibration.instance.Reset();
				PoolManager.instance.DeSpawnAll();
				Screens.instance.speedMode = true;
				BSOD.SetActive(true);
			}
		}
	}

	// Update is called once per frame
	void Update () 
	{
		if (Input.GetButtonDown("Jump"))
		{
			if (triggered == true)
			{
				Application.LoadLevel("Level" + UIScreen.currentLevel.ToString());
			}
		}
	}
}
