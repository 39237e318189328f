/*
 * A pooled meteor that rises at 100 units per second while matching the player's z speed. After
 * 1.5 s it spawns an explosion at its position and returns to the pool.
 */
using UnityEngine;

public class MeteorBoss : PoolObject
{
    private float explodeTime;

    private Rigidbody player;

    void Update()
    {
        explodeTime -= Time.deltaTime;

        gameObject.GetComponent<Rigidbody>().velocity = new Vector3(0, 100, player.velocity.z);

        if(explodeTime <= 0)
        {
            PoolManager.instance.Spawn<LaserExplosion>().Init(transform.position, Quaternion.identity);
            PoolManager.instance.DeSpawn(this);
        }
    }

    /// <summary>
    /// Resetting explodeTime here gives each reuse from the pool a full 1.5 s.
    /// </summary>
    public void Init(Vector3 startPos, Quaternion startRot)
    {
        player = Singleton<GameManager>.instance.player.GetComponent<Rigidbody>();
        transform.position = startPos;
        transform.rotation = startRot;
        explodeTime = 1.5f;
    }
}
