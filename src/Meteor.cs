/*
 * Drives a pooled falling meteor; Init must follow each spawn to place it, cache the player's
 * rigidbody, choose a "ByPlayer" or "ByField" mode and cast down for a MeteorTarget marker. Update
 * resets the velocity every frame by mode. On any trigger contact the meteor hurts a Player it
 * touched, clears its marker, adds smoke in field mode and returns itself to the pool.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public class Meteor : PoolObject 
{
    public float downwardSpeed = 30f;
    public float confidenceDecrease;
    public LayerMask layerForTarget;

    private MeteorTarget meteorTarget;
    private Rigidbody player;
    private string meteorPlace;

    private void Update() 
    {
        // Any other place string leaves the rigidbody's velocity untouched.
        switch (meteorPlace)
        {
        case "ByPlayer":
            // Copying the player's z velocity keeps the meteor level with the player along z while
            // it drops.
            gameObject.GetComponent<Rigidbody> ().velocity = new Vector3 (0f, -downwardSpeed, player.velocity.z);
            break;

        case "ByField":
            gameObject.GetComponent<Rigidbody> ().velocity = new Vector3 (0f, -160, 0);
            break;
        }
    }

    public void Init(Vector3 startPos, Quaternion startRot, string place)
    {
        transform.position = startPos;
        transform.rotation = startRot;
        // Must be set before SpawnTarget, which reads player.rotation.
        player = FindObjectOfType<Player>().GetComponent <Rigidbody>();
        meteorPlace = place;

        switch (meteorPlace)
        {
        case "ByPlayer":
            SpawnTarget();
            transform.localScale = new Vector3(0.71f, 0.71f, 0.71f);
            break;

        case "ByField":
            float size = Random.Range(1.0f, 2.5f);
            transform.localScale = new Vector3(size, size, size);
            SpawnTarget ();
            break;
        }
    }

    void OnTriggerEnter(Collider coll)
    {
        if (coll.gameObject.tag == "Player") 
        {
            Player player = coll.gameObject.GetComponent<Player> ();

            if(player != null)
            {
                player.OnHit(confidenceDecrease);
            }
        }

        AudioManager.instance.PlayOneShot3D(AudioManager.instance.meteorImpact, transform.position, transform.rotation);

        if (meteorTarget != null) 
        {
            meteorTarget.Despawn ();
            meteorTarget = null;
        }

        if(meteorPlace == "ByField")
        {
            PoolManager.instance.Spawn<SmokeCloud>().Init(transform.position, Quaternion.Euler(-90f, 0f, 0f));
        }

        PoolManager.instance.DeSpawn (this);
    }

    void SpawnTarget()
    {
        RaycastHit hit;

        // Casts 500 units straight down against layerForTarget only; with no hit, no marker is
        // spawned.
        if(Physics.Linecast(transform.position, transform.position - Vector3.up * 500f, out hit, layerForTarget))
        {
            meteorTarget = PoolManager.instance.Spawn<MeteorTarget>();
            meteorTarget.Init(hit.point + new Vector3(0, 0.01f, 0), player.rotation, meteorPlace);
        }
    }
}
