using UnityEngine;
using UnityEngine.UI;

//marks a leaderboard row (the player's own, or the cheat row): tints its texts and pulses its size
public class ScaleUpAndColor : MonoBehaviour
{
    public Color color = Color.yellow;              //tint for the row's texts
    // The pulse goes from downScale to upScale and back; the cheat rows set them the other way
    // round (1.2 down to 1).
    public float downScale = 1f;
    public float upScale = 1.2f;

    private float speed = 2f;                       //pulses per second, there and back counted once each
    private float timer;

    void Start()
    {
        foreach (Text text in GetComponentsInChildren<Text>())
        {
            text.color = color;
        }
    }

    void Update()
    {
        // Unscaled, since the leaderboards show while the game is frozen.
        timer += Time.unscaledDeltaTime;
        float scale = Mathf.Lerp(downScale, upScale, Mathf.PingPong(timer * speed, 1f));
        transform.localScale = new Vector3(scale, scale, scale);
    }
}
