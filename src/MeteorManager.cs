/*
 * Drops pooled Meteor objects from two endless timed loops: one spawns above the player with a
 * random sideways offset, the other at random points in a rectangle measured from the field's
 * position. TriggerStart starts both loops and a looping fire sound. TriggerStop ends the loops
 * and returns that sound to the pool, so it expects TriggerStart to have run first.
 */
using UnityEngine;
using System.Collections;

public class MeteorManager : MonoBehaviour
{
	public Transform field;
	public Transform player;

	public float		fieldXDistance;
	public float		fieldZDistance;
	public float		spanDistance;

	public float		timeMeteorsPlayer;
	public float		timeMeteorsField;

	public float		heightSpawnAbovePlayer;
	public float		heightSpawnAboveField;

	internal Vector3	fieldStart;
	private PoolObject	meteorAudio;

	IEnumerator SpawnMeteorByPlayer()
	{
		while (true)
		{
			yield return new WaitForSeconds(timeMeteorsPlayer);

			Vector3 meteorPos = player.position;
			meteorPos.y += heightSpawnAbovePlayer;
			// The offset can go either way: with spanDistance 5, x shifts anywhere from -5 to 5.
			meteorPos.x += Random.Range(-spanDistance, spanDistance);

			PoolManager.instance.Spawn<Meteor>().Init(meteorPos, player.rotation, "ByPlayer");
		}
	}

	IEnumerator SpawnMeteorInField()
	{
		while (true)
		{
			yield return new WaitForSeconds(timeMeteorsField);

			Vector3 meteorPos = field.position;
			meteorPos.y += heightSpawnAboveField;
			// The field area extends only in positive x and z from field.position.
			meteorPos.x += Random.Range(0f, fieldXDistance);
			meteorPos.z += Random.Range(0f, fieldZDistance);

			PoolManager.instance.Spawn<Meteor>().Init(meteorPos, player.rotation, "ByField");
		}
	}

	public void TriggerStart()
	{
		StartCoroutine(SpawnMeteorByPlayer());
		StartCoroutine(SpawnMeteorInField());
		meteorAudio = AudioManager.instance.PlayLoop(AudioManager.instance.meteorFireLoop, transform.position, transform.rotation, GameManager.instance.player.transform);
	}

	public void TriggerStop()
	{
		StopAllCoroutines();
		PoolManager.instance.DeSpawn(meteorAudio);
	}
}
