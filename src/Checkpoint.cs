/*
 * Teleports the player to one of nine preset transforms while number keys 1 to 9 are held.
 */
using UnityEngine;

public class CheckPoint : MonoBehaviour
{
	public Transform player;
	public Transform[] pos;

	void Update()
	{
		// Key N uses pos[N-1] every frame it is held; pos needs an entry for each key pressed, and
		// if several keys are held the highest-numbered one wins.
		if (Input.GetKey(KeyCode.Alpha1))
		{
			player.position = pos[0].position;
		}
		if (Input.GetKey(KeyCode.Alpha2))
		{
			player.position = pos[1].position;
		}
		if (Input.GetKey(KeyCode.Alpha3))
		{
			player.position = pos[2].position;
		}
		if (Input.GetKey(KeyCode.Alpha4))
		{
			player.position = pos[3].position;
		}
		if (Input.GetKey(KeyCode.Alpha5))
		{
			player.position = pos[4].position;
		}
		if (Input.GetKey(KeyCode.Alpha6))
		{
			player.position = pos[5].position;
		}
		if (Input.GetKey(KeyCode.Alpha7))
		{
			player.position = pos[6].position;
		}
		if (Input.GetKey(KeyCode.Alpha8))
		{
			player.position = pos[7].position;
		}
		if (Input.GetKey(KeyCode.Alpha9))
		{
			player.position = pos[8].position;
		}
	}
}
