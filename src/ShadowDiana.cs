/*
 * While the player is inside the trigger, stores ShadowFound as 1 in PlayerPrefs, saves, shows a
 * feed, plays the golden-rollerblade sound here and destroys itself.
 */
using UnityEngine;

public class ShadowDiana : MonoBehaviour
{
    void OnTriggerStay(Collider other)
    {
        if (other.tag == "Player")
        {
            PlayerPrefs.SetInt("ShadowFound", 1);
            PlayerPrefs.Save();
            Singleton<UIManager>.instance.SpawnShadowFeed();
            Singleton<AudioManager>.instance.PlayOneShot2D(Singleton<AudioManager>.instance.goldenRollerBlade, transform.position, transform.rotation);
 
            Destroy(this.gameObject);            
        }
    }
}
