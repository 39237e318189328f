/*
 * Tilts the object to follow the ground slope, using two downward rays taken ahead of and behind
 * it.
 */
using UnityEngine;

public class RotateFloor : MonoBehaviour {

    public Quaternion floorRot;

    public float offset = 0.5f;

    void Start () 
    {

    }
    
    void Update () 
    {
        RaycastHit forward;
        RaycastHit backward;

        Vector3 position = transform.position;
        Physics.Raycast(position + offset * transform.forward, -Vector3.up, out forward, 1.5f);
        Physics.Raycast(position - offset * transform.forward, -Vector3.up, out backward, 1.5f);
        // Faces along the line between the two ground hits, easing there over time.
        transform.forward = Vector3.Lerp(transform.forward, forward.point - backward.point, Time.deltaTime);

        floorRot = transform.rotation;
        // Keeping only the x and w quaternion components leaves a tilt about the x axis only.
        floorRot.y = 0;
        floorRot.z = 0;
        transform.rotation = floorRot;
    }
}
