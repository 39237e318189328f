/*
 * Fires a pooled Lightning from the launcher every fireRate seconds while LookForPlayerRange
 * holds; unlike the other shooters, it waits before its first check.
 */
using UnityEngine;
using System.Collections;

public class GroundEnemy : Enemy {

	#region Built in methods

	private void Start()
	{
		StartCoroutine (OnGroundShot ());
	}

	#endregion

	#region Private methods

	// Ground fire
	private IEnumerator OnGroundShot(){
		
		while (true) {
			// Death's StopAllCoroutines ends this loop once the enemy is killed.
			yield return new WaitForSeconds (fireRate);
			if (LookForPlayerRange()) {
				PoolManager.instance.Spawn<Lightning>().Init(launcher.transform.position, transform.rotation);
                Singleton<AudioManager>.instance.PlayOneShot3D(Singleton<AudioManager>.instance.enemyShot, transform.position, transform.rotation);
            }
		}
	}

	#endregion
}
