/*
 * When a Player- or Enemy-tagged collider enters, removes this pane, plays a shatter sound and
 * spawns pooled broken glass at its position and scale.
 */
using UnityEngine;

public class DestructibleGlass : MonoBehaviour {

    public GameObject broken;

    void OnTriggerEnter(Collider coll)
    {
        if (coll.gameObject.tag == "Player" || coll.gameObject.tag == "Enemy")
        {
            // Destroy takes effect at the end of the frame, so the transform is still valid for
            // the lines below.
            Destroy(this.gameObject);

            Singleton<AudioManager>.instance.PlayOneShot3D(Singleton<AudioManager>.instance.glassShatter, transform.position, transform.rotation);

            PoolManager.instance.Spawn<BrokenGlass>().Init(transform.position, Quaternion.identity, gameObject.transform.localScale);
        }
    }
}
