/*
 * Leaderboard row holding rank, name and time labels. Each method hides all three labels and shows
 * one marker object in their place, either the cheater object or the winner object.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScorePreFab : MonoBehaviour
{
    public Text rank;
    public Text name;
    public Text time;

    public GameObject cheater;
    public GameObject winner;

    public void ActiveCheat()
    {
        cheater.SetActive(true);

        rank.enabled = false;
        name.enabled = false;
        time.enabled = false;
    }

    public void ActiveNotACheater()
    {
        winner.SetActive(true);

        rank.enabled = false;
        name.enabled = false;
        time.enabled = false;
    }
}
