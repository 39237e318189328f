/*
 * Places a pooled shattered-glass object and throws its child pieces forward. After a delay it
 * returns the object to the pool and puts the pieces back, so the next Init starts from the same
 * layout.
 */
using UnityEngine;

public class BrokenGlass : PoolObject {

    public float timeToDespawn = 2f;
    Vector3[] startingPos;
    // Use this for initialization
    void Start () {
	
	}
	
	public void Init(Vector3 pos, Quaternion quat, Vector3 scale)
    {
        transform.position = pos;
        transform.rotation = quat;
        transform.localScale = scale;

        // Child local positions are recorded here and restored by index in Despawn, so the child
        // count and order must not change between the two calls.
        startingPos = new Vector3[transform.childCount];
        for (int i = 0; i < startingPos.Length; i++)
            startingPos[i] = transform.GetChild(i).localPosition;

        Rigidbody[] cracks = GetComponentsInChildren<Rigidbody>();

        foreach (Rigidbody crack in cracks)
        {
            if (Singleton<GameManager>.instance.player.GetComponent<PlayerMovement>().boost)
            {
                // Integer Random.Range excludes its maximum, so pieces get a forward impulse of 0
                // to 74 while the player boosts, otherwise 0 to 14.
                crack.AddForce(0, 0, Random.Range(0, 75), ForceMode.Impulse);
            }
            else crack.AddForce(0, 0, Random.Range(0, 15), ForceMode.Impulse);
                
        }

        Invoke("Despawn", timeToDespawn);
    }

    private void Despawn()
    {
        PoolManager.instance.DeSpawn(this);

        int i = 0;
        foreach (Transform child in transform)
        {
            child.localPosition = startingPos[i];
            i++;
        }
    }
}
