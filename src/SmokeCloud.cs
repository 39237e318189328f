/*
 * Pooled smoke effect: Init places it and restarts its particles and a 5 second timer, which
 * FixedUpdate advances before returning it to the pool.
 */
using UnityEngine;

public class SmokeCloud : PoolObject 
{
    float timeToExplode;
    float timeTravelled;

    public void Init(Vector3 startPos, Quaternion startRot)
    {
        transform.position = startPos;
        transform.rotation = startRot;

        timeToExplode = 5f;
        timeTravelled = 0;
        GetComponent<ParticleSystem>().Play();
    }

    void FixedUpdate()
    {
        timeTravelled += Time.deltaTime;
        if (timeTravelled >= timeToExplode)
        {
            PoolManager.instance.DeSpawn(this);
        }
    }
}
