/*
 * Ping-pongs blend shape 0 on boombox between weights 0 and 100 at speed per second of unscaled
 * time, so the pulse keeps going while the time scale is zero.
 */
using UnityEngine;

public class BoomboxPulse : MonoBehaviour 
{
    public SkinnedMeshRenderer boombox;
    public float speed = 6.0f;

    private float size;
    private bool pluse = true;

    void Update()
    {
        if(size >= 100)
        {
            pluse = false;
        }

        else if(size <= 0)
        {
            pluse = true;
        }

        if(pluse)
        {
            size += speed * Time.unscaledDeltaTime;
        }

        else if(!pluse)
        {
            size -= speed * Time.unscaledDeltaTime;
        }

        boombox.SetBlendShapeWeight(0, size);
    }
}
