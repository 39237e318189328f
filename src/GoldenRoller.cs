using UnityEngine;

public class GoldenRoller : MonoBehaviour {

    public Transform golden;
    bool collected;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Spins the golden child rather than this object, 2 degrees per frame.
        golden.transform.Rotate(Vector3.up * 2);
    }
    void OnTriggerStay(Collider other)
    {
        // Once only: the Destroy below takes effect at the end of the frame.
        if (other.tag == "Player" && !collected)
        {
            collected = true;
            Singleton<UIManager>.instance.SpawnGoldFeed();
            Singleton<GameManager>.instance.IncreaseConfidence(125);
            // Fills the boost bar outright, unlike kills, which add 10.
            Singleton<UIManager>.instance.boostBar = Singleton<UIManager>.instance.boostBarMax;

            Singleton<UIManager>.instance.endScore["Golden"]++;

            Singleton<AudioManager>.instance.PlayOneShot2D(Singleton<AudioManager>.instance.goldenRollerBlade, transform.position, transform.rotation);

            Destroy(this.gameObject);
        }
    }
}
