/*
 * Shows progress through the level on a slider, with markers for four golden rollers. Each
 * position is its z coordinate divided by the level's length along z. Markers are placed once in
 * Start, and Update moves the slider and hides the marker of any roller that has been destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelProgress : MonoBehaviour
{
    public Transform player;
    public Transform levelStart;
    public Transform levelEnd;
    public GoldenRoller goldenRoller1;
    public GoldenRoller goldenRoller2;
    public GoldenRoller goldenRoller3;
    public GoldenRoller goldenRoller4;
    public RectTransform goldenRoller1Image;
    public RectTransform goldenRoller2Image;
    public RectTransform goldenRoller3Image;
    public RectTransform goldenRoller4Image;

    private Vector2 rollerY;

    public Slider slider;

    void Start()
    {
        // Fraction of the level at the roller's z; e.g. z 300 with start 0 and end 1000 gives 0.3.
        rollerY.y = goldenRoller1.gameObject.transform.position.z / (levelEnd.position.z - levelStart.position.z);

        // An anchor pair of (0, y) and (1, y) stretches the marker across the full width at that
        // height of the bar. The same vector is reused, with x switched between the max and min.
        rollerY.x = 1;
        goldenRoller1Image.anchorMax = rollerY;

        rollerY.x = 0;
        goldenRoller1Image.anchorMin = rollerY;

        rollerY.y = goldenRoller2.gameObject.transform.position.z / (levelEnd.position.z - levelStart.position.z);

        rollerY.x = 1;
        goldenRoller2Image.anchorMax = rollerY;

        rollerY.x = 0;
        goldenRoller2Image.anchorMin = rollerY;

        rollerY.y = goldenRoller3.gameObject.transform.position.z / (levelEnd.position.z - levelStart.position.z);

        rollerY.x = 1;
        goldenRoller3Image.anchorMax = rollerY;

        rollerY.x = 0;
        goldenRoller3Image.anchorMin = rollerY;

        rollerY.y = goldenRoller4.gameObject.transform.position.z / (levelEnd.position.z - levelStart.position.z);

        rollerY.x = 1;
        goldenRoller4Image.anchorMax = rollerY;

        rollerY.x = 0;
        goldenRoller4Image.anchorMin = rollerY;
    }

    void Update()
    {
        // The same ratio for the player; e.g. z 500 in a level running from 0 to 1000 sets the
        // slider to 0.5.
        slider.value = player.position.z / (levelEnd.position.z - levelStart.position.z);

        // A destroyed Unity object compares equal to null, so the marker hides once its roller is
        // gone.
        if(goldenRoller1 == null)
        {
            goldenRoller1Image.gameObject.SetActive(false);
        }

        if (goldenRoller2 == null)
        {
            goldenRoller2Image.gameObject.SetActive(false);
        }

        if (goldenRoller3 == null)
        {
            goldenRoller3Image.gameObject.SetActive(false);
        }

        if (goldenRoller4 == null)
        {
            goldenRoller4Image.gameObject.SetActive(false);
        }
    }
}
