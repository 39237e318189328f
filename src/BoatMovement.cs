/*
 * Holds an object near its starting point by adding a scaled smooth random offset every physics
 * step. A coroutine flips a direction flag, and FixedUpdate turns that flag into a roll one way or
 * the other.
 */
using UnityEngine;
using System.Collections;

// bobs and sways on the water

public class BoatMovement : MonoBehaviour {

    public float speed = 1;
    public Vector3 rotate;
    /// <summary>
    /// Anchor captured in Start; each offset is added to it rather than piled onto the last
    /// position.
    /// </summary>
    Vector3 position;
    public Vector3 range = new Vector3(1f, 1f, 1f);
    string direction;
    // Use this for initialization
    void Start ()
    {
        position = transform.position;
        StartCoroutine(RockAround());
    }

    void FixedUpdate()
    {
        transform.position = position + Vector3.Scale(SmoothRandom.GetVector3(speed), range);

        switch (direction)
        {
           case "left":
                transform.Rotate(0, rotate.y, rotate.z);
                break;
           case "right":
                transform.Rotate(0, rotate.y, -rotate.z);
                break;
        }

    }

    IEnumerator RockAround()
    {
        direction = "right";
        // The first right phase is half as long as the later ones, so the roll swings evenly to
        // either side of where it started.
        yield return new WaitForSeconds(.1f);
        while (true)
        {
            direction = "left";
            yield return new WaitForSeconds(.2f);
            direction = "right";
            yield return new WaitForSeconds(.2f);
            
        }
    }
}
