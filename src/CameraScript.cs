/*
 * Rebuilds a chase camera position from the target each LateUpdate and can add shake on top.
 * CameraDistance either hands the camera to SmoothFollow once ragDoll is set, or runs mainCam,
 * which eases separate z, x and y offsets from the player's boost, sideways movement, grounding,
 * ground pound and vertical speed. Shake and TShirt only set state that later frames read. In
 * morin mode the Hack button toggles the ASCII effect.
 */
using UnityEngine;
using System.Collections;

public class CameraScript : MonoBehaviour 
{
	public PlayerMovement player;
	public float distance = 10.0f;
	public float height = 5.0f;
	public float heightDamping = 2.0f;
	public float rotationDamping = 3.0f;
	public Vector3 cameraPos;
    public float cameraYClamp = -4f;
    float camTargetPos;
    float camZTargetPos;
    float camXDistance;
    float camXTargetPos;
    float cameraY;
    internal bool ragDoll = false;
    private Vector3 originPosition;
    public float shake_decay;
    public float shake_intensity;
    public Transform target;
    public bool impactBool = false;
    public GameObject vingette;

	// Use this for initialization
	void Start () 
	{
        vingette.SetActive(false);
        Camera.main.fieldOfView = 70;
        if (Singleton<Screens>.instance.asciMode)
        {
            GetComponent<AsciiImageEffect.Ascii>().enabled = true;
            GetComponent<AsciiImageEffect.Ascii>().amount = 100;
            GetComponent<AsciiImageEffect.Ascii>().saturation = 1;
        }
	}

    // LateUpdate is called once per frame
    void LateUpdate()
    {
        if (shake_intensity > 0)
        {
            CameraDistance();
            // CameraDistance has just written cameraPos; this overwrites it with a random offset
            // of up to shake_intensity. Decay is per frame, so 0.5 with decay 0.05 shakes for ten
            // frames.
            transform.position = cameraPos + Random.insideUnitSphere * shake_intensity;
            shake_intensity -= shake_decay;
            
        }
        else
        {
            CameraDistance();
        }
        if (Singleton<Screens>.instance.morinMode)
        {
            if (Input.GetButtonDown("Hack"))
            {
                if (GetComponent<AsciiImageEffect.Ascii>().enabled == false)
                {
                    GetComponent<AsciiImageEffect.Ascii>().enabled = true;
                }
                else
                {
                    GetComponent<AsciiImageEffect.Ascii>().enabled = false;
                }
                GetComponent<AsciiImageEffect.Ascii>().amount = 100;
                GetComponent<AsciiImageEffect.Ascii>().saturation = 1;
            }
        }
    }

    private void CameraDistance()
    {
        if (ragDoll == true)
        {
            GetComponent<SmoothFollow>().enabled = true;
            // Destroy takes effect at the end of the frame, so the rest of this LateUpdate still
            // runs; after that only SmoothFollow moves the camera.
            Destroy(GetComponent<Rigidbody>());
            Destroy(GetComponent<SphereCollider>());
            Destroy(this);
        }
        else
        {
            mainCam();
            transform.LookAt(target);
            transform.rotation = new Quaternion(transform.rotation.x, 0f, transform.rotation.z, transform.rotation.w);
        }
    }

    public void Shake(float shakeIntensity, float shakeDecay)
    {
        originPosition = gameObject.transform.position;
        shake_intensity = shakeIntensity;
        shake_decay = shakeDecay;
    }
    public void TShirt()
    {
        StartCoroutine(Impact());
    }
    /// <summary>
    /// Overlapping calls each start a coroutine, and the first to finish clears the flag and hides
    /// the vignette.
    /// </summary>
    public IEnumerator Impact()
    {
        impactBool = true;
        vingette.SetActive(true);

        yield return new WaitForSeconds(0.5f);
        impactBool = false;
        vingette.SetActive(false);
    }
    void mainCam()
    {
        cameraPos = target.position;
        if (player.boost)
        {
            // camZTargetPos is the distance behind the target and is subtracted from z. Boost
            // eases toward 3×camDist, impact toward 7, otherwise 2×camDist.
            camZTargetPos = Mathf.Lerp(camZTargetPos, (Singleton<GameManager>.instance.camDist * 3), Time.deltaTime);
        }
        else
        {
            if (impactBool)
            {
                camZTargetPos = Mathf.Lerp(camZTargetPos, 7, Time.deltaTime);
            }
            else
            {
                camZTargetPos = Mathf.Lerp(camZTargetPos, (Singleton<GameManager>.instance.camDist * 2), Time.deltaTime);
            }
        }
        // With t = deltaTime*4 this closes about 6.7% of the gap per frame at 60 fps; subtracting
        // it moves the camera opposite to positive sidewaysMovement.
        camXTargetPos = Mathf.Lerp(camXTargetPos, player.sidewaysMovement, Time.deltaTime * 4);
        cameraPos.x -= camXTargetPos;
        cameraPos.z -= camZTargetPos;

        if (player.groundPounding)
        {
            // Mathf.Lerp clamps t to 1, so below 100 fps cameraY jumps straight to -10, and this
            // value skips the clamp used by the other branches.
            cameraY = Mathf.Lerp(cameraY, -10, Time.deltaTime * 100);
        }
        else
        {
	
            if (!player.grounded)
            {
                // Rising and falling both give a negative target: a vertical speed of -12 gives
                // -2, which the clamp keeps within cameraYClamp and 1.
                cameraY = Mathf.Lerp(cameraY, -Mathf.Abs((player.gameObject.GetComponent<Rigidbody>().velocity.y)/6), Time.deltaTime*6);
                cameraY = Mathf.Clamp(cameraY, cameraYClamp, 1);
            }
            else
            {
                cameraY = Mathf.Lerp(cameraY, (player.gameObject.GetComponent<Rigidbody>().velocity.y) / 6, Time.deltaTime * 6);
                cameraY = Mathf.Clamp(cameraY, cameraYClamp, 1);
            }
        }
        camTargetPos = Mathf.Lerp(camTargetPos, cameraY, Time.deltaTime * 2);
        // cameraPos is rebuilt from the target each frame, so this only scales the z and x offsets
        // by (1 - deltaTime), about 98% at 60 fps.
        cameraPos.z = Mathf.Lerp(cameraPos.z, target.position.z, Time.deltaTime);
        cameraPos.x = Mathf.Lerp(cameraPos.x, target.position.x, Time.deltaTime);
        // A negative camTargetPos lifts the camera: -2 settles it 2 units above the target.
        cameraPos.y -= camTargetPos;
        transform.position = cameraPos;
    }
}
