/*
 * Moves a pooled explosion to the given pose, plays the explosion sound there, then starts its
 * particles.
 */
using UnityEngine;

public class PlanetExplode : PoolObject 
{
    public void Init(Vector3 startPos, Quaternion startRot)
    {
        transform.position = startPos;
        transform.rotation = startRot;

        Singleton<AudioManager>.instance.PlayOneShot3D(Singleton<AudioManager>.instance.explosion, transform.position, transform.rotation);
        GetComponent<ParticleSystem>().Play();
    }
}
