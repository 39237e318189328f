/*
 * Rocks the object back and forth about its z axis: Shake flips a direction string on real-time
 * intervals, and LateUpdate rotates 0.1 degrees that way each frame. The opening 0.04-second swing
 * is half as long as the later ones.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Attach this component to a Text, and it will shake continuously.
/// </summary>
public class ShakingText : MonoBehaviour {

	private string direction;
	private float rotate = 0.1f;

	private float timer;

	void OnEnable()
	{
		StartCoroutine(Shake());
	}

	void LateUpdate()
	{
		timer -= Time.deltaTime;

		// Steps are per frame rather than per second, so at 60 fps a 0.08 s swing is about 0.5
		// degrees.
		switch (direction)
		{
		case "left":
			this.gameObject.transform.Rotate(0,0,rotate);
			break;
		case "right":
			this.gameObject.transform.Rotate(0,0,-rotate);
			break;
		}
	}

	private IEnumerator Shake()
	{
		direction = "right";
		yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(0.04f));
		while (true)
		{
			direction = "left";
			yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(0.08f));
			direction = "right";
			yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(0.08f));
		}
	}

	public void Start()
	{
		StartCoroutine(Shake());
	}
}
