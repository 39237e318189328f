/*
 * Kills any player whose collider enters this trigger.
 */
using UnityEngine;

public class PlayerDeathTrigger : MonoBehaviour {


	void OnTriggerEnter(Collider coll){
		if(coll.GetComponent<Player>() != null){
			coll.GetComponent<Player>().Death();
		}
	}
}
