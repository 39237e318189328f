/*
 * Slides the object back and forth between its start position and a point 500 units right and up.
 * Each leg takes 20 seconds of unscaled time, so it keeps moving while the game is paused.
 */
using UnityEngine;
public class BackgroundScroll : MonoBehaviour {
    private float timer;
    private float timer2;
    private Vector3 startPos;
    private Vector3 endPos;

   

   
    // Use this for initialization
    void Start ()
    {
        startPos = transform.position;
        endPos = new Vector3(startPos.x + 500, startPos.y + 500, startPos.z);
    }


    // Update is called once per frame
    void Update ()
    {
      

         timer += Time.unscaledDeltaTime * 0.05f;
         timer2 += Time.unscaledDeltaTime * 0.05f;
        if (timer <= 1.01)
        { 
            transform.position = Vector3.Lerp(startPos, endPos, timer);

            // As each leg ends it zeroes the other leg's timer, handing over to it.
            if (timer > 1)
            {
                timer2 = 0;
            }
        }
        else if (timer2 <= 1.01)
        {
            transform.position = Vector3.Lerp(endPos, startPos, timer2);

            if (timer2 > 1)
            {
                timer = 0;
            }
        }
    }
}
