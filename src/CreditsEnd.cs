/*
 * When the player enters this trigger, hides the sun mesh, spawns a planet explosion here, waits
 * two real seconds, reports a stage win and destroys itself.
 */
using UnityEngine;
using System.Collections;

public class CreditsEnd : MonoBehaviour
{
    public MeshRenderer sun;

    private void OnTriggerEnter(Collider coll)
    {
        if(coll.tag == "Player")
        {
            StartCoroutine(CreditsWin());
        }
    }

    IEnumerator CreditsWin()
    {
        sun.enabled = false;
        PoolManager.instance.Spawn<PlanetExplode>().Init(transform.position, Quaternion.identity);
        yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(2));
        GameScreen.StageWin();
        Destroy(gameObject);
    }
}
