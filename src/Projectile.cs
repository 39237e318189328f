/*
 * Pooled shot driven by Rigidbody forces, with one start push and then a small push every physics
 * step, until its summed path reaches distanceToExplode and it returns to the pool.
 */
using UnityEngine;

public class Projectile : PoolObject
{
	private Vector3 lastPosition;
	private float distanceTravelled;
	private bool launched;
	public float startAccel = 10, projectileAccel = .1f, distanceToExplode = 200;
	
	void Start()
	{
		lastPosition = transform.position;
		GetComponent<Rigidbody>().AddForce(transform.forward * startAccel);
	}

	void FixedUpdate()
	{
		GetComponent<Rigidbody>().AddForce(transform.forward * projectileAccel);
		
		distanceTravelled += Vector3.Distance(transform.position, lastPosition);
		lastPosition = transform.position;

		if (distanceTravelled >= distanceToExplode)
		{
			PoolManager.instance.DeSpawn(this);
		}
	}

	public void Init(Vector3 startPos, Quaternion startRot)
	{
		transform.position = startPos;
		transform.rotation = startRot;
		// A reused shot is launched again from here, as Start did for its first flight.
		if (launched)
		{
			distanceTravelled = 0f;
			// Clearing the velocity stops leftover motion from the previous flight from adding to
			// the new launch force.
			GetComponent<Rigidbody>().velocity = Vector3.zero;
			Start();
		}
		launched = true;
	}
}
