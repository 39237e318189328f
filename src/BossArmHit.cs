/*
 * Deals 15 damage to a Player-tagged collider entering this trigger, unless that player's boost is
 * on.
 */
using UnityEngine;

public class BossArmHit : MonoBehaviour
{

    void OnTriggerEnter(Collider coll)
    {
        Debug.Log(coll.gameObject.tag);
        if(coll.gameObject.tag == "Player" && coll.gameObject.GetComponent<PlayerMovement>().boost != true )
        {
            coll.gameObject.GetComponent<Player>().OnHit(15);
        }
    }
}
