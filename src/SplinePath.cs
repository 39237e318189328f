/*
 * Moves the object along a BezierSpline each physics step, advancing progress from 0 to 1 over
 * duration seconds. The mode sets what happens past the end: Once stops at 1, Loop wraps to the
 * start, and PingPong runs back to 0 and then turns forward again. With useGravity the spline sets
 * only x and z and the current local y is kept; lookForward turns the object along the spline's
 * direction.
 */
using UnityEngine;

[AddComponentMenu("Spline/SplinePath")]
public class SplinePath : MonoBehaviour {
    public SplinePathMode mode;
    public BezierSpline spline;
    public float duration;
    public bool lookForward;
    public bool useGravity;
    private float progress;
    private bool goingForward = true;

    private void FixedUpdate() {       
        //progress per second
        if(goingForward)
        {
            progress += Time.deltaTime / duration;

            if(progress > 1.0f)
            {
                if(mode == SplinePathMode.Once)
                {
                    progress = 1.0f;
                }
                else if(mode == SplinePathMode.Loop)
                {
                    // Wrapping keeps the overshoot, so 1.03 becomes 0.03.
                    progress -= 1.0f;
                }
                else //PingPong
                {
                    // Reflects the overshoot, so 1.03 becomes 0.97.
                    progress = 2.0f - progress;
                    goingForward = false;
                }
            }
        }
        else
        {
            progress -= Time.deltaTime / duration;

            if(progress < 0.0f)
            {
                // Mirrors at 0 the same way, so -0.02 becomes 0.02.
                progress = -progress;
                goingForward = true;
            }
        }

        if(useGravity)
        {
            Vector3 position = spline.GetPoint(progress);
            transform.localPosition = new Vector3(position.x, transform.localPosition.y, position.z); 

            if (lookForward)
                transform.LookAt(position + spline.GetDirection(progress));
        }
        else
        {
            Vector3 position = spline.GetPoint(progress);
            transform.localPosition = position;

            if (lookForward)
                transform.LookAt(position + spline.GetDirection(progress));

        }
        
    }
}
