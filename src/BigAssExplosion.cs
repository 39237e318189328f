/*
 * Moves a pooled particle effect to the given position and rotation and replays it.
 */
using UnityEngine;

public class BigAssExplosion : PoolObject 
{
    public void Init(Vector3 startPos, Quaternion startRot)
    {
        transform.position = startPos;
        transform.rotation = startRot;

        GetComponent<ParticleSystem>().Play();
    }
}
