using UnityEngine;

public class LaserExplosion : PoolObject 
{
	Vector3 lastPosition;
	float timeTravelled = 0;
	public float timeToExplode = 3f;

	void FixedUpdate()
	{
        // The physics step toward a 3 second default. The timer stalls at timeScale 0 because
        // FixedUpdate stops.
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

        Singleton<AudioManager>.instance.PlayOneShot3D(Singleton<AudioManager>.instance.explosion, transform.position, transform.rotation);
        // Reset on every spawn because pooled instances are reused.
        timeTravelled = 0f;
        GetComponent<ParticleSystem>().Play();
    }
}
