using UnityEngine;

public class Sparks : PoolObject 
{
	Vector3 lastPosition;
	float timeTravelled = 0;
	public float timeToExplode = 30f;



	void FixedUpdate()
	{
		// Inside FixedUpdate, deltaTime is the fixed step, so this counts scaled game time.
		timeTravelled+= Time.deltaTime;
		if(timeTravelled >= timeToExplode)
		{
            PoolManager.instance.DeSpawn(this);
		}
	}
    public void Init(Vector3 startPos, Quaternion startRot)
    {
        transform.position = startPos;
        transform.rotation = startRot;
        timeTravelled = 0;
        GetComponent<ParticleSystem>().Play();
    }
}
