/*
 * Pooled meteor that falls toward a ground marker and ends on its first trigger contact. Init
 * places it, caches the player's Rigidbody, records the place string, sets the scale and spawns a
 * MeteorTarget below it; Update spins it and sets its velocity from that string; OnTriggerEnter
 * hurts a Player-tagged collider, plays the impact sound and returns marker and meteor to the
 * pool.
 */
using UnityEngine;

public class StarMeteor : PoolObject 
{
	public float downwardSpeed = 30f;
	public float confidenceDecrease;
    public LayerMask layerForTarget;
    public Color[] starColours;
    MeteorTarget meteorTarget;
    Rigidbody player;
    string meteorPlace;

    private void Start()
    {
        // Start runs once per instance, not per spawn, so a pooled meteor keeps its first random
        // colour.
        Material mat = GetComponentInChildren<MeshRenderer>().material;
        mat.color = starColours[UnityEngine.Random.Range(0, starColours.Length)];
        gameObject.GetComponentInChildren<MeshRenderer>().material = mat;
    }

	// Update is called once per frame
	void Update () 
    {
        transform.Rotate(0f, 10f, 0f);
        // Other place strings leave the velocity untouched. ByPlayer matches the player's z
        // velocity to keep pace; ByField falls straight down at 60.
        switch(meteorPlace)
        {
            case "ByPlayer":
                gameObject.GetComponent<Rigidbody>().velocity = new Vector3(0, -downwardSpeed, player.velocity.z);
                break;
            case "ByField":
                gameObject.GetComponent<Rigidbody>().velocity = new Vector3(0, -60, 0);
                break;
        }
		
	}
    public void Init(Vector3 startPos, Quaternion startRot, string place)
    {
        transform.position = startPos;
        transform.rotation = startRot;

        player = GameObject.FindObjectOfType<Player>().GetComponent<Rigidbody>();
        meteorPlace = place;

        switch(meteorPlace)
        {
            case "ByPlayer":
                SpawnTarget();
                transform.localScale = new Vector3(0.71f, 0.71f, 0.71f);
                break;
            case "ByField":
                float scaleChange = UnityEngine.Random.Range(1, 2.5f);
                transform.localScale = new Vector3(scaleChange, scaleChange, scaleChange);
                SpawnTarget();
                break;
        }
    }
	private void OnTriggerEnter(Collider coll)
	{
		// Every trigger contact ends the meteor, not only one with the player.
		if (coll.gameObject.tag == "Player") 
		{
            Player player = coll.gameObject.GetComponent<Player>();
			player.OnHit(confidenceDecrease);
		}
        Singleton<AudioManager>.instance.PlayOneShot3D(Singleton<AudioManager>.instance.meteorImpact, transform.position, transform.rotation);
        if (meteorTarget != null)
        {
            meteorTarget.Despawn();
            meteorTarget = null;
        }
        PoolManager.instance.DeSpawn(this);
	}
    void SpawnTarget()
    {
        RaycastHit hit;
        // Searches up to 500 units straight down on layerForTarget only; with no hit, no marker is
        // spawned.
        if(Physics.Linecast(transform.position, transform.position- Vector3.up * 500f, out hit, layerForTarget))
        {
            meteorTarget = PoolManager.instance.Spawn<MeteorTarget>();
            meteorTarget.Init(hit.point + new Vector3(0, 0.01f, 0), player.rotation, meteorPlace);
        }
    }
}
