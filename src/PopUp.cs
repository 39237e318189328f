/*
 * Floating text popup: Start picks its label and colour from the chosen Type and destroys the
 * object after 1.5 seconds. Each frame until then it rises by speed and loses fadeRate of alpha.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopUp : MonoBehaviour
{
    public enum Type
    {
        confidenceLower,
        time,
        confidence,
        speed,
        slow,
        roller
    }

    public float numberIncrease;




    Color textColour;

    public Color pink;

    public Type current;

    public float speed = 1;
    public float fadeRate = 1;
    float alpha = 1;

  



    void Start()
    {
        if (current == Type.confidence)
        {
            gameObject.GetComponent<Text>().text = "+ Cassette";
            gameObject.GetComponent<Text>().color = Color.green;

        }
        if (current == Type.confidenceLower)
        {
            // With numberIncrease 2 the label reads -2 Speed.
            gameObject.GetComponent<Text>().text = "-" + numberIncrease + " Speed";
            gameObject.GetComponent<Text>().color = Color.red;
        }

        if(current == Type.speed)
        {
            gameObject.GetComponent<Text>().text = "Speed Up";
            gameObject.GetComponent<Text>().color = pink;
        }

        if(current == Type.slow)
        {
            gameObject.GetComponent<Text>().text = "Slow Down";
            gameObject.GetComponent<Text>().color = Color.cyan;
        }

        if(current == Type.roller)
        {
            gameObject.GetComponent<Text>().text = "Golden Rollerblades";
            gameObject.GetComponent<Text>().color = Color.yellow;
        }

  

        // Read after the branches so the fade in Update keeps the type's colour; Type.time sets
        // nothing here, so it keeps the text and colour it already had.
        textColour = gameObject.GetComponent<Text>().color;

        Destroy(gameObject, 1.5f);
    }

    // Update is called once per frame
    void Update()
    {
        gameObject.transform.Translate(Vector3.up * speed);
        // These are fixed steps per frame: with fadeRate 0.05 the text is fully clear after 20
        // frames.
        alpha -= fadeRate;
        textColour.a = alpha;
        gameObject.GetComponent<Text>().color = textColour;
    }
}
