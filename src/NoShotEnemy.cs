/*
 * Uses only the Enemy hit and death behaviour and never fires.
 */
using UnityEngine;

public class NoShotEnemy : Enemy {

	#region Built in methods

	private void Start()
	{
	}
	private void Update()
	{
	}

	#endregion
}
