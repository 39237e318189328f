/*
 * After the player first enters the trigger, toggles the camera's Ascii effect between full and
 * zero every second, for as long as this object lives.
 */
using UnityEngine;
using System.Collections;
using AsciiImageEffect;
using DG.Tweening;

public class PresentationHack : MonoBehaviour
{
	bool triggered = false;

	void OnTriggerEnter(Collider coll)
	{
		if (coll.gameObject.tag == "Player")
		{
			if (!triggered)
			{
				StartCoroutine(HackTheSystem());
				triggered = true;
			}
		}
	}

	IEnumerator HackTheSystem ()
	{
		while (true)
		{
			yield return new WaitForSeconds(1f);
			Camera.main.GetComponent<Ascii>().enabled = true;
			Camera.main.GetComponent<Ascii>().amount = 100f;
			yield return new WaitForSeconds(1f);
			Camera.main.GetComponent<Ascii>().amount = 0f;
		}
	}
}
