/*
 * Spins the object 4 degrees per frame about its local up axis, and resets its rotation when it is
 * disabled.
 */
using UnityEngine;

public class SpinSkull : MonoBehaviour 
{
	void Update () 
    {
        transform.Rotate(Vector3.up * 4.0f);
	}

    void OnDisable()
    {
        transform.rotation = Quaternion.identity;
    }
}
