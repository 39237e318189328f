/*
 * Once the player comes within 200 units along z, this object is replaced by a pooled planet
 * explosion at a random rotation and destroyed.
 */
using UnityEngine;

public class ExplodePlanets : MonoBehaviour
{
    void Update()
    {
        if(transform.position.z - Singleton<GameManager>.instance.player.transform.position.z <= 200)
        {
            PoolManager.instance.Spawn<PlanetExplode>().Init(transform.position, Quaternion.Euler(Random.Range(0, 180), Random.Range(0, 180), Random.Range(0, 180)));
            Destroy(gameObject);
        }
    }
}
