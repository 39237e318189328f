/*
 * Breaks a text object into flying letters by detaching each child Rigidbody, enabling its
 * BoxCollider and pushing it forward.
 */
using UnityEngine;

public class TextExplode : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	public void Explode()
    {
        Rigidbody[] letters = GetComponentsInChildren<Rigidbody>();

        foreach(Rigidbody letter in letters)
        {
            // Detached letters no longer belong to the enemy's hierarchy, so they are not
            // destroyed with it.
            letter.gameObject.transform.parent = null;
            letter.GetComponent<BoxCollider>().enabled = true;
            letter.AddForce(0, 0, Random.Range(0, 75), ForceMode.Impulse);
        }
    }
}
