/*
 * Knocks an enemy or obstacle sideways as a free physics body without gravity. It puts the object
 * on layer 0 and returns it to layer 13 after collisionTime seconds. StopPathing removes the
 * scripts that drive the object's position.
 */
using UnityEngine;
using System.Collections;

public class EnvironmentalObstacle : MonoBehaviour {

	public float collisionTime = 3;
	// Make them bounce
	public void PushEnemy(){
		GetComponent<Rigidbody> ().useGravity = false;
		GetComponent<Rigidbody> ().isKinematic = false;
		// Integer Random.Range(0, 2) yields 0 or 1, a coin flip between a left and a right push.
		int random = Random.Range (0, 2);
		if (random == 1)
        {
            GetComponent<Rigidbody>().AddForce(Random.Range(-25, -15), 0, 0, ForceMode.Impulse);
		}
		else {
            GetComponent<Rigidbody>().AddForce(Random.Range(25, 15), 0, 0, ForceMode.Impulse);
		}
		gameObject.layer = 0;
		StartCoroutine ("CollisionOff");
	}

    public void PushObstacle()
    {
        GetComponent<Rigidbody>().useGravity = false;
        GetComponent<Rigidbody>().isKinematic = false;
        int random = Random.Range(0, 2);
        if (random == 1)
        {
            // PushObstacle uses larger impulses than PushEnemy: -50 to -26 to the left, or 25 to
            // 49 to the right.
            GetComponent<Rigidbody>().AddForce(Random.Range(-50, -25), 0, 0, ForceMode.Impulse);
        }
        else
        {
            GetComponent<Rigidbody>().AddForce(Random.Range(25, 50), 0, 0, ForceMode.Impulse);
        }
        gameObject.layer = 0;
        StartCoroutine("CollisionOff");
    }

    public void StopPathing()
    {
        if (GetComponent<SplinePath>() != null)
        {
            Destroy(GetComponent<SplinePath>());
        }
        if (GetComponent<EnemyMovement>() != null)
        {
            Destroy(GetComponent<EnemyMovement>());
        }
    }

    // Wait till physics calculations are done to allow more collisions
    private IEnumerator CollisionOff(){
		yield return new WaitForSeconds (collisionTime);
		gameObject.layer = 13;
	}
}
