/*
 * When a Player-tagged collider enters, starts the linked DieAGoodStar sequence and sets the UI
 * boost bar.
 */
using UnityEngine;

public class JacqueSavesTheDayTrigger : MonoBehaviour
{
    public JacqueSavesTheDay jacqueSavesTheDay;

    private void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Player")
        {
            jacqueSavesTheDay.DieAGoodStar();
            // Fills the boost bar to 1000.
            Singleton<UIManager>.instance.boostBar = 1000f;
        }
    }
}
