/*
 * A pooled ground marker for the boss laser. It moves at the player's z speed, stays 0.8 above the
 * player's height and damages the player while its trigger collider is enabled.
 */
using UnityEngine;

public class LaserTarget : PoolObject
{
    private Rigidbody player;
    public float damage = 10;

    /// <summary>
    /// Init must run before the first Update, since player is assigned there.
    /// </summary>
    void Update()
    {
        gameObject.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, player.velocity.z);
        transform.position = new Vector3(transform.position.x, Singleton<GameManager>.instance.player.transform.position.y + 0.8f , transform.position.z);
    }

    public void Init(Vector3 startPos, Quaternion startRot)
    {
        transform.position = startPos;
        transform.rotation = startRot;
        player = Singleton<GameManager>.instance.player.GetComponent<Rigidbody>();
    }

    public Vector3 GetPos()
    {
        return transform.position;
    }

    public void Despawn()
    {
        PoolManager.instance.DeSpawn(this);
    }


    /// <summary>
    /// OnTriggerStay fires every physics step, so the collider is disabled after a hit to limit
    /// each enabled window to one hit.
    /// </summary>
    private void OnTriggerStay(Collider coll)
    {
        if(coll.gameObject.tag == "Player")
        {
            coll.gameObject.GetComponent<Player>().OnHit(damage);

            GetComponent<SphereCollider>().enabled = false;
        }
    }
}
