using UnityEngine;

public class EnemyExplosion : PoolObject 
{
	Vector3 lastPosition;
	float timeTravelled = 0;
	public float timeToExplode = 30f;



	void FixedUpdate()
	{
        // The physics step. FixedUpdate does not run while timeScale is 0, so the timer stalls then.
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
        timeTravelled = 0;
        GetComponent<ParticleSystem>().Play();
    }
}
