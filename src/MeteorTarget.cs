/*
 * Pooled meteor marker whose Rigidbody velocity is reset every frame. "ByPlayer" markers copy the
 * player's z velocity to keep pace, and "ByField" ones stay still. Until Init sets the place, no
 * case matches and velocity is left alone.
 */
using UnityEngine;

public class MeteorTarget : PoolObject
{
	private	Rigidbody		player;
	private string			meteorPlace;

	void Update()
	{
		switch (meteorPlace)
		{
			case "ByPlayer":
			gameObject.GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, player.velocity.z);
			break;

			case "ByField":
			gameObject.GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 0f);
			break;
		}
	}

	public void Init(Vector3 startPos, Quaternion startRot, string place)
	{
		transform.position = startPos;
		transform.rotation = startRot;
		player = FindObjectOfType<Player>().GetComponent<Rigidbody>();
		meteorPlace = place;
	}

	public void Despawn()
	{
		PoolManager.instance.DeSpawn(this);
	}
}
