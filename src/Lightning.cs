/*
 * Pooled bolt pushed along its forward axis by Rigidbody forces, returned to the pool after
 * travelling distanceToExplode or on touching the player. Its first launch comes from Start, and
 * Init relaunches reused instances. A player hit lowers confidence, plays an impact sound and
 * shows UI feedback.
 */
using UnityEngine;

public class Lightning : PoolObject
{
	private float radiusOfLightning;
	private Vector3 lastPosition;
	private float distanceTravelled;
	private bool launched;
	public float confidenceDecrease = 1, startAccel = 2, lightningAccel = .1f, distanceToExplode = 200;

	void Awake()
	{
		CapsuleCollider capsuleCollider = GetComponent<CapsuleCollider>();
		// The radius is cached so CheckGround can lift a ground position by it.
		radiusOfLightning = capsuleCollider.radius;
	}

	void Start()
	{
		lastPosition = transform.position;
		GetComponent<Rigidbody>().AddForce(transform.forward * startAccel);
	}

	void FixedUpdate()
	{
		GetComponent<Rigidbody>().AddForce(transform.forward * lightningAccel);

		// Distance is summed each physics step from the previous position, so it measures path
		// length, not straight-line distance from the start.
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
		// After the given rotation is applied, an extra -90 degree roll is made about the forward
		// axis.
		transform.Rotate(0f, 0f, -90f);
		// A reused bolt is launched again from here, as Start did for its first flight.
		if (launched)
		{
			distanceTravelled = 0f;
			GetComponent<Rigidbody>().velocity = Vector3.zero;
			Start();
		}
		launched = true;
	}
	
	void OnTriggerStay(Collider coll)
	{
		if (coll.gameObject.tag == "Player")
		{
			Player hit = coll.gameObject.GetComponent<Player>();
			hit.OnHit(confidenceDecrease);

			Singleton<AudioManager>.instance.PlayOneShot2D(Singleton<AudioManager>.instance.playerImpactFromShot, transform.position, transform.rotation);

			Singleton<UIManager>.instance.SpawnConNegFeed();

			PoolManager.instance.DeSpawn(this);
		}
	}

	Vector3 CheckGround(Vector3 pos)
	{
		Ray ray = new Ray(pos, -transform.up);
		Debug.DrawLine(pos, pos + -transform.up, Color.yellow);
		RaycastHit hit;
		if (Physics.Raycast(ray, out hit, 5f))
		{
			Debug.Log(hit.transform.position);
			return new Vector3(hit.transform.position.x, hit.transform.position.y + radiusOfLightning, hit.transform.position.z);
		}
		else
		{
			return this.transform.position;
		}
	}
}
