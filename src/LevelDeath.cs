/*
 * Trigger that, on contact with a Player-tagged collider, reloads scene 0 in prototype mode and
 * otherwise reports a stage death to GameScreen.
 */
using UnityEngine;

public class LevelDeath : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            //if prototype go to the main menu
            if (Singleton<GameManager>.instance.prototype)
            {
                Application.LoadLevel(0);
            }
            else
            {
                GameScreen.StageDeath();
            }
        }
    }
}
