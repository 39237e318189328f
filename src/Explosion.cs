using UnityEngine;

public class Explosion : PoolObject 
{
	Vector3 lastPosition;
	float timeTravelled = 0;
	public float timeToExplode = 30f;



	void FixedUpdate()
	{
        // Counts the physics step toward timeToExplode. FixedUpdate does not run at timeScale 0,
        // so the timer stalls while paused.
        timeTravelled += Time.deltaTime;
		if(timeTravelled >= timeToExplode)
		{
            PoolManager.instance.DeSpawn(this);
		}
	}
    public void Init(Vector3 startPos, Quaternion startRot)
    {
        transform.position = startPos;
        transform.rotation = startRot;
        // Reset so a reused pooled instance gets its full lifetime.
        timeTravelled = 0;
        GetComponent<ParticleSystem>().Play();
        Singleton<AudioManager>.instance.PlayOneShot2D(Singleton<AudioManager>.instance.buildingExplosion, transform.position, transform.rotation);
    }
}
