/*
 * Orbits a camera around one of several target transforms each LateUpdate, chosen from Screens
 * mode flags. Every branch runs the same steps with its own target: advance yaw and pitch, shrink
 * the distance, pull the camera in front of anything the line of sight from target to camera hits,
 * place it on a sphere around a point one unit above the target, then aim at the target. The first
 * branch uses target when mechMode, starMode and randomMode are all off; starMode and randomMode
 * have their own branches, and the rest choose among targetMorin, target1899 and targetZord.
 * ClampAngle limits the pitch.
 */
using UnityEngine;

public class SmoothFollow : MonoBehaviour 
{
	public Transform target;
	public Transform targetZord;
	public Transform targetStar;
	public Transform targetRandom;
    public Transform targetMorin;
    public Transform target1899;
 
	public bool smoothMovement;
 
	/// <summary>
	/// Orbit angles in degrees kept across frames: x is the yaw and y the pitch passed to
	/// Quaternion.Euler.
	/// </summary>
	private float x = 0.0f;
	private float y = 0.0f;
	public float distance = 10.0f;
	public float distanceMax = 15f;
	public float distanceMin = 0.5f;
	/// <summary>
	/// With these private limits the pitch stays between 60 and 70 degrees whatever ySpeed is.
	/// </summary>
	private float yMaxLimit = 70f;
	private float yMinLimit = 60f;
	public float xSpeed = 120.0f;
	public float ySpeed = 120.0f;
	public float speedSmooth = 5.0f;
	private Vector3 velocity = Vector3.zero;
 
    void LateUpdate()
    {
        if (!Singleton<Screens>.instance.mechMode && !Singleton<Screens>.instance.starMode && !Singleton<Screens>.instance.randomMode)
        {

            // Both steps are per frame, not scaled by time. With the defaults the yaw grows by 2.4
            // times distance degrees each frame, while y starts at 0, drops to -2.4, is clamped up
            // to 60, then drops to 57.6 and is clamped back each frame, so the pitch settles at
            // 60.
            x += xSpeed * distance * 0.02f;
            y -= ySpeed * 0.02f;

            y = ClampAngle(y, yMinLimit, yMaxLimit);

            RaycastHit hit;
            Quaternion rotation = Quaternion.Euler(y, x, 0);

            // Each frame takes 5 off the previous distance before clamping, so with the defaults
            // 10 becomes 5 and then distanceMin 0.5, where it stays unless a line-of-sight hit
            // sets it.
            distance = Mathf.Clamp(distance - 5f, distanceMin, distanceMax);

            // The line runs from the target to where the camera stood last frame; hits on the
            // target itself or its children are ignored.
            if (Physics.Linecast(target.position, transform.position, out hit))
            {
                if (!hit.transform.IsChildOf(target) && target.transform != hit.transform)
                {
                    distance = Mathf.Clamp(distance - 5f, 0, distanceMax);
                    // Final distance is hit.distance minus 1.5, and 0 for a hit within 1.5 units,
                    // so the camera never passes the target.
                    distance = Mathf.Max(hit.distance - 1.5f, 0f);
                }
            }

            // rotation * (0,0,-distance) puts the camera distance units back from the lifted pivot
            // along the rotated view axis.
            Vector3 negDistance = new Vector3(0f, 0f, -distance);
            Vector3 targetAdjusted = target.position;
            targetAdjusted.y = target.position.y + 1f;
            Vector3 position = rotation * negDistance + targetAdjusted;

            transform.rotation = rotation;
            if (!smoothMovement)
            {
                transform.position = position;
            }
            else
            {
                // Lerp starts from localPosition, which matches the world position only when the
                // camera has no parent; with the default speedSmooth of 5, t is about 0.083 at 60
                // fps.
                transform.position = Vector3.Lerp(transform.localPosition, position, Time.deltaTime * speedSmooth);
            }
            // LookAt replaces the rotation set above and aims at the target's own position, one
            // unit below the pivot the camera orbits.
            transform.LookAt(target);
        }
        else if(Singleton<Screens>.instance.starMode)
        {
            // Same steps as the first branch, orbiting targetStar.
            x += xSpeed * distance * 0.02f;
            y -= ySpeed * 0.02f;

            y = ClampAngle(y, yMinLimit, yMaxLimit);

            RaycastHit hit;
            Quaternion rotation = Quaternion.Euler(y, x, 0);

            distance = Mathf.Clamp(distance - 5f, distanceMin, distanceMax);

            if (Physics.Linecast(targetStar.position, transform.position, out hit))
            {
                if (!hit.transform.IsChildOf(targetStar) && targetStar.transform != hit.transform)
                {
                    distance = Mathf.Clamp(distance - 5f, 0, distanceMax);
                    distance = Mathf.Max(hit.distance - 1.5f, 0f);
                }
            }

            Vector3 negDistance = new Vector3(0f, 0f, -distance);
            Vector3 targetAdjusted = targetStar.position;
            targetAdjusted.y = targetStar.position.y + 1f;
            Vector3 position = rotation * negDistance + targetAdjusted;

            transform.rotation = rotation;
            if (!smoothMovement)
            {
                transform.position = position;
            }
            else
            {
                transform.position = Vector3.Lerp(transform.localPosition, position, Time.deltaTime * speedSmooth);
            }
            transform.LookAt(targetStar);
        }
   	
        else if(Singleton<Screens>.instance.randomMode)
        {
            // Same steps around targetRandom; this log call writes a line every frame while
            // randomMode is on.
            Debug.Log("Here");
            x += xSpeed * distance * 0.02f;
            y -= ySpeed * 0.02f;
            
            y = ClampAngle(y, yMinLimit, yMaxLimit);
            
            RaycastHit hit;
            Quaternion rotation = Quaternion.Euler(y, x, 0);
            
            distance = Mathf.Clamp(distance - 5f, distanceMin, distanceMax);
            
            if (Physics.Linecast(targetRandom.position, transform.position, out hit))
            {
                if (!hit.transform.IsChildOf(targetRandom) && targetRandom.transform != hit.transform)
                {
                    distance = Mathf.Clamp(distance - 5f, 0, distanceMax);
                    distance = Mathf.Max(hit.distance - 1.5f, 0f);
                }
            }
            
            Vector3 negDistance = new Vector3(0f, 0f, -distance);
            Vector3 targetAdjusted = targetRandom.position;
            targetAdjusted.y = targetRandom.position.y + 1f;
            Vector3 position = rotation * negDistance + targetAdjusted;
            
            transform.rotation = rotation;
            if (!smoothMovement)
            {
                transform.position = position;
            }
            else
            {
                transform.position = Vector3.Lerp(transform.localPosition, position, Time.deltaTime * speedSmooth);
            }
            transform.LookAt(targetRandom);
        }
        //Changes stuff up for Morin mode
        else if (Singleton<Screens>.instance.morinMode)
        {
            // Reached only when mechMode is on and starMode and randomMode are off, since every
            // other case is taken by an earlier branch; orbits targetMorin and logs every frame.
            Debug.Log("Here");
            x += xSpeed * distance * 0.02f;
            y -= ySpeed * 0.02f;
            
            y = ClampAngle(y, yMinLimit, yMaxLimit);
            
            RaycastHit hit;
            Quaternion rotation = Quaternion.Euler(y, x, 0);
            
            distance = Mathf.Clamp(distance - 5f, distanceMin, distanceMax);
            
            if (Physics.Linecast(targetMorin.position, transform.position, out hit))
            {
                if (!hit.transform.IsChildOf(targetMorin) && targetMorin.transform != hit.transform)
                {
                    distance = Mathf.Clamp(distance - 5f, 0, distanceMax);
                    distance = Mathf.Max(hit.distance - 1.5f, 0f);
                }
            }
            
            Vector3 negDistance = new Vector3(0f, 0f, -distance);
            Vector3 targetAdjusted = targetMorin.position;
            targetAdjusted.y = targetMorin.position.y + 1f;
            Vector3 position = rotation * negDistance + targetAdjusted;
            
            transform.rotation = rotation;
            if (!smoothMovement)
            {
                transform.position = position;
            }
            else
            {
                transform.position = Vector3.Lerp(transform.localPosition, position, Time.deltaTime * speedSmooth);
            }
            transform.LookAt(targetMorin);
        }
        //Changes stuff up for Old Timey Mode
        else if (Singleton<Screens>.instance.oldTimey)
        {
            // Likewise reached only with mechMode on and morinMode off; orbits target1899 and logs
            // every frame.
            Debug.Log("Here");
            x += xSpeed * distance * 0.02f;
            y -= ySpeed * 0.02f;
            
            y = ClampAngle(y, yMinLimit, yMaxLimit);
            
            RaycastHit hit;
            Quaternion rotation = Quaternion.Euler(y, x, 0);
            
            distance = Mathf.Clamp(distance - 5f, distanceMin, distanceMax);
            
            if (Physics.Linecast(target1899.position, transform.position, out hit))
            {
                if (!hit.transform.IsChildOf(target1899) && target1899.transform != hit.transform)
                {
                    distance = Mathf.Clamp(distance - 5f, 0, distanceMax);
                    distance = Mathf.Max(hit.distance - 1.5f, 0f);
                }
            }
            
            Vector3 negDistance = new Vector3(0f, 0f, -distance);
            Vector3 targetAdjusted = target1899.position;
            targetAdjusted.y = target1899.position.y + 1f;
            Vector3 position = rotation * negDistance + targetAdjusted;
            
            transform.rotation = rotation;
            if (!smoothMovement)
            {
                transform.position = position;
            }
            else
            {
                transform.position = Vector3.Lerp(transform.localPosition, position, Time.deltaTime * speedSmooth);
            }
            transform.LookAt(target1899);
        }
        else
        {

            // Fallback when mechMode is on and starMode, randomMode, morinMode and oldTimey are
            // all off: orbits targetZord.
            x += xSpeed * distance * 0.02f;
            y -= ySpeed * 0.02f;

            y = ClampAngle(y, yMinLimit, yMaxLimit);

            RaycastHit hit;
            Quaternion rotation = Quaternion.Euler(y, x, 0);

            distance = Mathf.Clamp(distance - 5f, distanceMin, distanceMax);

            if (Physics.Linecast(targetZord.position, transform.position, out hit))
            {
                if (!hit.transform.IsChildOf(targetZord) && targetZord.transform != hit.transform)
                {
                    distance = Mathf.Clamp(distance - 5f, 0, distanceMax);
                    distance = Mathf.Max(hit.distance - 1.5f, 0f);
                }
            }

            Vector3 negDistance = new Vector3(0f, 0f, -distance);
            Vector3 targetAdjusted = targetZord.position;
            targetAdjusted.y = targetZord.position.y + 1f;
            Vector3 position = rotation * negDistance + targetAdjusted;

            transform.rotation = rotation;
            if (!smoothMovement)
            {
                transform.position = position;
            }
            else
            {
                transform.position = Vector3.Lerp(transform.localPosition, position, Time.deltaTime * speedSmooth);
            }
            transform.LookAt(targetZord);
        }

    }
    
	/// <summary>
	/// Wraps by a single 360 only outside -360..360, then clamps: with the pitch limits, -370
	/// becomes -10 and clamps to 60, and 725 becomes 365 and clamps to 70.
	/// </summary>
	public static float ClampAngle(float angle, float min, float max)
	{
		if(angle < -360){
			angle += 360;
		}
		if (angle > 360){
			angle -= 360;
		}
		return Mathf.Clamp (angle, min, max);
	}
}
