/*
 * Pooled shot pushed by Rigidbody forces along its right axis until its summed path reaches
 * distanceToExplode, and then returned to the pool. Its first launch comes from Start, and Init
 * relaunches reused instances.
 */
using UnityEngine;

public class SpreadShot : PoolObject
{
	private Vector3 lastPosition;
	private float distanceTravelled;
	private bool launched;
	public float startAccel = 10, projectileAccel = .1f, distanceToExplode = 200;
	
	void Start()
	{
		lastPosition = transform.position;
		GetComponent<Rigidbody>().AddForce(transform.right * startAccel);
	}

	void FixedUpdate()
	{
		GetComponent<Rigidbody>().AddForce(transform.right * projectileAccel);
		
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
		// A -90 degree yaw turns the right axis to the given rotation's forward, so the shot
		// travels that way.
		transform.Rotate(0f, -90f, 0f);
		// Each launch reactivates every child object.
		foreach (Transform child in transform)
		{
			child.gameObject.SetActive(true);
		}
		// A reused shot is launched again from here, as Start did for its first flight.
		if (launched)
		{
			distanceTravelled = 0f;
			GetComponent<Rigidbody>().velocity = Vector3.zero;
			Start();
		}
		launched = true;
	}
}
