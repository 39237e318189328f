/*
 * In midas mode, gives whatever this object collides with the gold material on its MeshRenderer
 * and SkinnedMeshRenderer, whichever exist, and anchors their probe lighting to the player's
 * transform.
 */
using UnityEngine;

public class MidasTouch : MonoBehaviour 
{
	public Material gold;
	public Transform player;

	void OnCollisionEnter(Collision coll)
	{
        if (Singleton<Screens>.instance.midasMode)
        {
            if (coll.gameObject.GetComponent<MeshRenderer>() != null)
            {
                coll.gameObject.GetComponent<MeshRenderer>().material = gold;
                coll.gameObject.GetComponent<MeshRenderer>().probeAnchor = player;
            }
            if (coll.gameObject.GetComponent<SkinnedMeshRenderer>() != null)
            {
                coll.gameObject.GetComponent<SkinnedMeshRenderer>().material = gold;
                coll.gameObject.GetComponent<SkinnedMeshRenderer>().probeAnchor = player;
            }
        }
	}
}
