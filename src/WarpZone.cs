using UnityEngine;
using System.Collections;
using UnityEngine.VR;

public class WarpZone : MonoBehaviour
{
    void OnTriggerEnter(Collider coll)
    {
        if (coll.gameObject.tag == "Player")
        {
            // GameObject.Find skips inactive objects, so the overlay is hidden only if it is
            // currently shown.
            if (GameObject.Find("GameOverlay") != null)
            {
                GameObject.Find("GameOverlay").SetActive(false);
            }

            //warp zone feed and vibration
            Singleton<UIManager>.instance.SpawnWarpZoneFeed();
            PlayerVibration.instance.Reset();

            //stop the game
            Time.timeScale = 0f;
            
            //get rid of objects
            PoolManager.instance.DeSpawnAll();

            //hide player objects
            Singleton<GameManager>.instance.player.GetComponent<Player>().HideObjects();

            //Go Back to GameScreen with Level5
            UIScreen.currentLevel = 5;
            PlayerPrefs.SetInt("WarpZone1", 1);
            PlayerPrefs.Save();

            // Run by the ScreenManager, which is kept across scenes: this zone goes with the level
            // that the load below replaces.
            Singleton<ScreenManager>.instance.StartCoroutine(StartFade());
        }
    }

    IEnumerator StartFade()
    {
        // Passes true because HideTransitions deactivates these objects, and they must be switched
        // back on before the fade can start.
        StarFade[] StarFades = Singleton<ScreenManager>.instance.gameObject.GetComponentsInChildren<StarFade>(true);

        foreach (StarFade star in StarFades)
        {
            star.gameObject.SetActive(true);
        }

        // Without includeInactive this finds only active objects, which is why the loop above has
        // to run first.
        Singleton<ScreenManager>.instance.gameObject.GetComponentInChildren<StarFade>().GetComponent<Animator>().SetTrigger("Fade");

        // timeScale is 0 here, so this wait has to run on real time.
        yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(1f));

        // currentLevel was set to 5, so this loads "Level5".
        AsyncOperation loadLevel = Application.LoadLevelAsync("Level" + UIScreen.currentLevel.ToString());

        // Polls once per frame, and ends after GameScreen is pushed once.
        while (true)
        {
            if (loadLevel.isDone)
            {
                Singleton<ScreenManager>.instance.Push<GameScreen>();
                yield break;
            }
            yield return null;
        }        
    }
}
