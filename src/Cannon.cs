using UnityEngine;
using System.Collections;

//fireworks cannon at the finish line, fires once per letter of the rank (SSS fires three times)
public class Cannon : MonoBehaviour
{
    public ParticleSystem fireworks;

    private float pause = 0.5f;                     //real seconds between two shots

    public void TriggerFireWorks(string rank)
    {
        StartCoroutine(Fire(rank));
    }

    // Real seconds, because the win screen freezes the game. WinScreen clears shootCannon when it
    // is left, which stops the shots still to come.
    IEnumerator Fire(string rank)
    {
        for (int i = 0; i < rank.Length; i++)
        {
            if (!WinScreen.shootCannon)
            {
                yield break;
            }

            fireworks.Play();

            yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(pause));
        }
    }
}
