using UnityEngine;

public class Cassette : MonoBehaviour {

    public int randomCallout = 15;
    public float rotSpeed = 2f;
    public float confidence = 5f;
    bool collected;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // The turn is per frame and not scaled by time, so 2 degrees a frame is 120 degrees a
        // second at 60 fps.
        transform.Rotate(Vector3.up * rotSpeed);
	}

    void OnTriggerStay(Collider other)
    {
        // Only the Player tag collects it, giving a callout, confidence, a feed entry and a
        // Cassettes tally, once: the Destroy below takes effect at the end of the frame.
        if (other.tag == "Player" && !collected)
        {
            collected = true;
            Singleton<AudioManager>.instance.PlayOneShotVO(Singleton<AudioManager>.instance.callouts, transform.position, Quaternion.identity, randomCallout);
            Singleton<AudioManager>.instance.PlayOneShot2D(Singleton<AudioManager>.instance.cassettePickup, transform.position, Quaternion.identity);
            Singleton<GameManager>.instance.IncreaseConfidence(confidence);
            Singleton<UIManager>.instance.SpawnConFeed();
            Singleton<GameManager>.instance.confidenceTimer = 0;

            Singleton<UIManager>.instance.endScore["Cassettes"]++;

            Destroy(this.gameObject);
        }
    }
}
