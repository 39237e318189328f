using UnityEngine;

//tar pit, slows the player down while they skate through it
public class Tar : MonoBehaviour
{
    // True while the player is inside a tar trigger. AnimationEvents skips the skate sound while
    // it is set.
    public static bool tar;

    public float forwardLimit = 5f;                 //top forward speed in the tar
    public float sideLimit = 0.5f;                  //top sideways speed in the tar

    void OnTriggerEnter(Collider coll)
    {
        if (coll.gameObject.tag == "Player")
        {
            tar = true;
        }
    }

    void OnTriggerStay(Collider coll)
    {
        // PlayerMovement clears the limits after each step, so they are set again on every one.
        if (coll.gameObject.tag == "Player")
        {
            coll.gameObject.GetComponent<PlayerMovement>().SlowDownMovement(forwardLimit, sideLimit);
        }
    }

    void OnTriggerExit(Collider coll)
    {
        if (coll.gameObject.tag == "Player")
        {
            tar = false;
        }
    }

    // No exit comes when the tar goes away with its level (a death or a restart inside it), so
    // the flag is cleared here too.
    void OnDisable()
    {
        tar = false;
    }
}
