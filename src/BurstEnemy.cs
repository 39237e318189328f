/*
 * Runs an endless coroutine from Start: when LookForPlayerRange passes, it fires a burst of pooled
 * projectiles with a 3D shot sound, waiting fireRateBetweenBurst seconds after each shot, then
 * waits fireRate seconds and resets the count.
 */
using System.Collections;
using UnityEngine;

public class BurstEnemy : Enemy
{
    private float burstShots = 0;
    public float amountOfBurstShots = 5f;
    public float fireRateBetweenBurst = 5f;
    void Start(){
        StartCoroutine("OnBurstShot");
    }
    IEnumerator OnBurstShot(){
        while (true)
        {
            if (LookForPlayerRange())
            {
                // With amountOfBurstShots at 5, counts 0 through 4 each fire, giving five shots
                // per burst.
                while (burstShots < amountOfBurstShots){
                    PoolManager.instance.Spawn<Projectile>().Init(launcher.transform.position,transform.rotation);
                    Singleton<AudioManager>.instance.PlayOneShot3D(Singleton<AudioManager>.instance.enemyShot, transform.position, transform.rotation);
                    yield return new WaitForSeconds(fireRateBetweenBurst);
                    burstShots++;
                }
            }
            
            yield return new WaitForSeconds(fireRate);
            burstShots = 0;
        }
        
        
        
    }
}
