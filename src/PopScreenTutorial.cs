/*
 * Trigger volume that pushes one tutorial screen onto the ScreenManager singleton whenever an
 * object tagged Player enters it. Each of the nine types maps to one screen class, and the checks
 * all test the single selected value, so each entry pushes exactly one screen, again on every
 * re-entry.
 */
using UnityEngine;

public class PopScreenTutorial : MonoBehaviour {

	/// <summary>
	/// Unity stores the chosen value as its underlying integer, so inserting or reordering members
	/// changes what existing scene objects select.
	/// </summary>
	public enum Type {movement, enemies, cassettes, groundPound, tar, meteor, time, golden, bar}
	public Type selected;

	void OnTriggerEnter (Collider col)
	{
		if(col.tag == "Player")
		{
			if (selected == Type.cassettes)
			{
				Singleton<ScreenManager>.instance.Push<TutorialCassette>();
			}
			if (selected == Type.enemies)
			{
				Singleton<ScreenManager>.instance.Push<TutorialEnemies>();
			}
			if (selected == Type.groundPound)
			{
				Singleton<ScreenManager>.instance.Push<TutorialGroundPound>();
			}
			if (selected == Type.movement)
			{
				Singleton<ScreenManager>.instance.Push<TutorialMovement>();
			}
			if (selected == Type.tar)
			{
				Singleton<ScreenManager>.instance.Push<TutorialTar>();
			}
			if (selected == Type.meteor)
			{
				Singleton<ScreenManager>.instance.Push<TutorialMeteor>();
			}
			if (selected == Type.time)
			{
				Singleton<ScreenManager>.instance.Push<TutorialTime>();
			}
			if (selected == Type.golden)
			{
				Singleton<ScreenManager>.instance.Push<TutorialGolden>();
			}
			if (selected == Type.bar)
			{
				Singleton<ScreenManager>.instance.Push<TutorialBar>();
			}
		}
	}
}
