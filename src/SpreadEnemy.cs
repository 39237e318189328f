/*
 * Works like the single shooter but spawns a pooled SpreadShot when the player is in range,
 * checking at Start and then every fireRate seconds.
 */
using UnityEngine;
using System.Collections;

public class SpreadEnemy : Enemy {

	#region Built in methods

	private void Start(){
		StartCoroutine ("OnSpreadShot");
	}
	#endregion

	#region Private methods

	private IEnumerator OnSpreadShot(){
		while (true) {
			if (LookForPlayerRange()) {
				PoolManager.instance.Spawn<SpreadShot>().Init(launcher.transform.position, transform.rotation);
                Singleton<AudioManager>.instance.PlayOneShot3D(Singleton<AudioManager>.instance.enemyShot, transform.position, transform.rotation);
            }
			yield return new WaitForSeconds (fireRate);
		}
	}

	#endregion
}
