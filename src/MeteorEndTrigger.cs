/*
 * Calls manager.TriggerStop when a Player-tagged collider enters this trigger.
 */
using UnityEngine;

public class MeteorEndTrigger : MonoBehaviour 
{
	public MeteorManager manager;

	private void OnTriggerEnter(Collider coll)
	{
		if(coll.gameObject.tag == "Player")
		{
			manager.TriggerStop ();
		}
	}
}
