/*
 * On player contact with its trigger, lowers confidence, plays an impact sound, shows UI feedback
 * and calls the main camera's TShirt, then deactivates itself.
 */
using UnityEngine;

public class TShirt : MonoBehaviour
{
	public float confidenceDecrease;

	void OnTriggerStay(Collider coll)
	{
		if (coll.gameObject.tag == "Player")
		{
			Player hit = coll.gameObject.GetComponent<Player>();
			hit.OnHit(confidenceDecrease);

			Singleton<AudioManager>.instance.PlayOneShot2D(Singleton<AudioManager>.instance.playerImpactFromShot, transform.position, transform.rotation);

			Singleton<UIManager>.instance.SpawnConNegFeed();

			Camera.main.GetComponent<CameraScript>().TShirt();

			gameObject.SetActive(false);
		}
	}
}
