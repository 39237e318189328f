/*
 * On the first Player-tagged entry, starts the meteor manager and stores this trigger's position
 * as fieldStart.
 */
using UnityEngine;

public class MeteorStartTrigger : MonoBehaviour
{
	public MeteorManager	manager;

	private bool			startOnce = true;

	void OnTriggerEnter(Collider coll)
	{
		if (startOnce && coll.gameObject.tag == "Player")
		{
			manager.TriggerStart();
			manager.fieldStart = transform.position;
			startOnce = false;
		}
	}
}
