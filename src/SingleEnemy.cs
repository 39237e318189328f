/*
 * Fires one pooled Projectile from the launcher and then waits fireRate, repeating while the
 * player is in range; the first check runs at Start.
 */
using UnityEngine;
using System.Collections;

public class SingleEnemy : Enemy {

	#region Built in methods

	private void Start()
	{
		StartCoroutine ("OnSingleShot");
	}

	#endregion

	#region Private methods

	private IEnumerator OnSingleShot(){
		while (true) {
			if (LookForPlayerRange()) {
				PoolManager.instance.Spawn<Projectile>().Init(launcher.transform.position, transform.rotation);
                Singleton<AudioManager>.instance.PlayOneShot3D(Singleton<AudioManager>.instance.enemyShot, transform.position, transform.rotation);
            }
			yield return new WaitForSeconds (fireRate);
		}
	}

	#endregion
}
