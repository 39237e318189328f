using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameSparks.Api.Requests;
using GameSparks.Core;
using GameSparks.Api.Responses;
using UnityEngine.UI;

//each leaderboard is for a certain level, but all three union, so if the player
//is the in top 9 of all leader boards, they will see a gold star in the victory screen pop up next to time
public class LeaderBoard1Screen : UIScreen
{
    /// <summary>
    /// scorePrefab acts as the template and the parent for the rows. It must stay a child of the
    /// list, and its clones are removed on the next push.
    /// </summary>
    public GameObject scorePrefab;
    private bool foundName = false;
    /// <summary>
    /// true means the Jump press may start the fade. Cleared on use so only one fade runs.
    /// </summary>
    private bool triggered = true;

    //on jump, start the fade out
    void Update()
    {
        if (Input.GetButtonDown("Jump") && triggered)
        {
            StartCoroutine(StartFade());
            triggered = false;
        }
    }

    //called when screen loads
    public override void OnPush()
    {
        base.OnPush();
        //destroy the previous screen prefabs, if they exist
        foreach (ScorePreFab score in GetComponentsInChildren<ScorePreFab>())
        {
            Destroy(score.gameObject);
        }
        foundName = false;
        //make the new req for the leaderboard scores
        new LeaderboardDataRequest()
        .SetLeaderboardShortCode("timeLeaderboard.level.level1")        //get the leaderboard that cannot be changed
        .SetEntryCount(9)                                              //get the top 9 people
        .Send((response) =>
        {
            if (response.HasErrors)
            {
                Debug.Log("Could not get the Leader Board");
            }
            else
            {
                Debug.Log("The Leader Board has been retrieved");
                int i = 0;
                foreach (var entry in response.Data)        //for all the scores from that leaderboard
                {
                    if (i < 9)
                    {
                        GameObject temp = Instantiate(scorePrefab);         //make a new score prefab
                        temp.SetActive(true);
                        temp.transform.SetParent(scorePrefab.transform.parent);
                        temp.GetComponent<ScorePreFab>().rank.text = (entry.Rank).ToString() + "."; //set the scorepreFab rank,name,time to the one from the gamespark api
                        temp.GetComponent<ScorePreFab>().name.text = (entry.UserName);
                        // The stored time is in milliseconds, e.g. 12345 ms shows as "12.345".
                        float tempFloat = (float)entry.GetNumberValue("time") / 1000.0f;
                        temp.GetComponent<ScorePreFab>().time.text = (tempFloat.ToString("00.000"));
                        temp.transform.localScale = new Vector3(1f, 1f, 1f);
                        i++;
                        // The player's own row is highlighted only when the name matches and this
                        // run is not marked as cheating.
                        if (entry.UserName == NameSelectScreen.name && WinScreen.cheater == false)      //if the leaderboard name is the same as the players username, and not a cheater, then name is shown
                        {
                            temp.AddComponent<ScaleUpAndColor>();
                            foundName = true;
                        }
                    }
                }
            }
            // This branch runs even when the request failed. A cheater always gets the cheat row
            // and never sees a rank lookup.
            if (WinScreen.cheater == true)      //if cheater true, then add the scorePrefab saying that they cheated ON THE BOARD!!1 sorry player :(
            {
                GameObject temp = Instantiate(scorePrefab);
                temp.SetActive(true);
                temp.transform.SetParent(scorePrefab.transform.parent);
                temp.GetComponent<ScorePreFab>().ActiveCheat();
                temp.transform.localScale = new Vector3(1f, 1f, 1f);
                temp.AddComponent<ScaleUpAndColor>();
                // downScale and upScale set the pulse range for this row, which runs from 1.2 down
                // to 1.0.
                temp.GetComponent<ScaleUpAndColor>().downScale = 1.2f;
                temp.GetComponent<ScaleUpAndColor>().upScale = 1.0f;
            }
            else if (foundName == false)        //if players name is not within the top 9 scores, then find the players score. this is because "user" scores are non exsistant in gamespark
            {                                   //but leaderboard scores are calculated if they dont have one
                // A second request for 100 entries finds the player's rank outside the top 9. If
                // the player ranks below 100 or has no entry, no extra row is added.
                new LeaderboardDataRequest()
                .SetLeaderboardShortCode("timeLeaderboard.level.level1")    //get the leaderboard scores
                .SetEntryCount(100)                                         //set the entry count to some 3 digit number, because if the player is in the top 100, then his username will be spotted
                .Send((response2) =>
                {
                    if (response2.HasErrors)            //could not get the scores
                    {
                        Debug.Log("Could not get user data");
                    }
                    else
                    {
                        foreach (var entry in response2.Data)       //foreach entry in response
                        {
                            // Matching is by user name only, and the first match wins.
                            if (entry.UserName == NameSelectScreen.name)        //if the entry name is the same as the users name, then add it into the last slot of the scoreScreen Score back
                            {
                                GameObject temp = Instantiate(scorePrefab);
                                temp.SetActive(true);
                                temp.transform.SetParent(scorePrefab.transform.parent);
                                temp.GetComponent<ScorePreFab>().rank.text = (entry.Rank).ToString() + ".";     //set the rank,name,and time to be nice and pretty
                                temp.GetComponent<ScorePreFab>().name.text = (entry.UserName);
                                float tempFloat = (float)entry.GetNumberValue("time") / 1000.0f;
                                temp.GetComponent<ScorePreFab>().time.text = (tempFloat.ToString("00.000"));
                                temp.transform.localScale = new Vector3(1f, 1f, 1f);
                                temp.AddComponent<ScaleUpAndColor>();
                                break;                      //no need to find the rest of the leaderboard, stop this foreach function
                            }
                        }
                    }
                });
            }
            else if (WinScreen.cheater == false)            //if the player has not cheated, then push the isnot cheater scorePrefab down, so that its looks a bit nicer
            {
                GameObject temp = Instantiate(scorePrefab);
                temp.SetActive(true);
                temp.transform.SetParent(scorePrefab.transform.parent);
                temp.GetComponent<ScorePreFab>().ActiveNotACheater();
                temp.transform.localScale = new Vector3(1f, 1f, 1f);
                temp.AddComponent<ScaleUpAndColor>();
                temp.GetComponent<ScaleUpAndColor>().downScale = 1.2f;
                temp.GetComponent<ScaleUpAndColor>().upScale = 1.0f;
            }
        }
        );
    }

    //turns off and on the star fade prefab, so that it will move the star up ( cat->player)
    IEnumerator StartFade()
    {
        foreach (StarFade star in Singleton<ScreenManager>.instance.gameObject.GetComponentsInChildren<StarFade>(true))
        {
            star.gameObject.SetActive(true);
        }
        // Inactive StarFade objects are turned on first so the trigger reaches a live Animator.
        Singleton<ScreenManager>.instance.gameObject.GetComponentInChildren<StarFade>().GetComponent<Animator>().SetTrigger("Fade");

        yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(1));
        triggered = true;
        // The mixer snapshot is restored at once before the level reloads.
        normal.TransitionTo(0);
        PlayerVibration.instance.Reset();

        PoolManager.instance.DeSpawnAll();
        // Pushing GameScreen loads the level again for currentLevel, which StageWin has already
        // advanced, and LoadLevel is also called here.
        Singleton<ScreenManager>.instance.Push<GameScreen>();
        Application.LoadLevel("Level" + UIScreen.currentLevel.ToString());
    }
}
//see above x.x
public class LeaderBoard2Screen : UIScreen
{
    public GameObject scorePrefab2;
    private bool foundName = false;
    private bool triggered = true;
    void Update()
    {
        if (Input.GetButtonDown("Jump") && triggered)
        {
            StartCoroutine(StartFade());
            triggered = false;
        }
    }
    public override void OnPush()
    {
        base.OnPush();
        foreach (ScorePreFab score in GetComponentsInChildren<ScorePreFab>())
        {
            Destroy(score.gameObject);
        }
        foundName = false;
        // Same flow as LeaderBoard1Screen, but it reads the level2 board and uses scorePrefab2 as
        // the template.
        new LeaderboardDataRequest()
        .SetLeaderboardShortCode("timeLeaderboard.level.level2")
        .SetEntryCount(9)
        .Send((response) =>
        {
            if (response.HasErrors)
            {
                Debug.Log("Could not get the Leader Board");
            }
            else
            {
                Debug.Log("The Leader Board has been retrieved");
                int i = 0;
                foreach (var entry in response.Data)
                {
                    if (i < 9)
                    {
                        GameObject temp = Instantiate(scorePrefab2);
                        temp.SetActive(true);
                        temp.transform.SetParent(scorePrefab2.transform.parent);
                        temp.GetComponent<ScorePreFab>().rank.text = (entry.Rank).ToString() + ".";
                        temp.GetComponent<ScorePreFab>().name.text = (entry.UserName);
                        float tempFloat = (float)entry.GetNumberValue("time") / 1000.0f;
                        temp.GetComponent<ScorePreFab>().time.text = (tempFloat.ToString("00.000"));
                        temp.transform.localScale = new Vector3(1f, 1f, 1f);
                        i++;
                        if (entry.UserName == NameSelectScreen.name && WinScreen.cheater == false)
                        {
                            temp.AddComponent<ScaleUpAndColor>();
                            foundName = true;
                        }
                    }
                }
            }
            if (WinScreen.cheater == true)
            {
                GameObject temp = Instantiate(scorePrefab2);
                temp.SetActive(true);
                temp.transform.SetParent(scorePrefab2.transform.parent);
                temp.GetComponent<ScorePreFab>().ActiveCheat();
                temp.transform.localScale = new Vector3(1f, 1f, 1f);
                temp.AddComponent<ScaleUpAndColor>();
                temp.GetComponent<ScaleUpAndColor>().downScale = 1.2f;
                temp.GetComponent<ScaleUpAndColor>().upScale = 1.0f;
            }
            else if (foundName == false)
            {
                new LeaderboardDataRequest()
                .SetLeaderboardShortCode("timeLeaderboard.level.level2")
                .SetEntryCount(100)
                .Send((response2) =>
                {
                    if (response2.HasErrors)
                    {
                        Debug.Log("Could not get user data");
                    }
                    else
                    {
                        foreach (var entry in response2.Data)
                        {
                            if (entry.UserName == NameSelectScreen.name)
                            {
                                GameObject temp = Instantiate(scorePrefab2);
                                temp.SetActive(true);
                                temp.transform.SetParent(scorePrefab2.transform.parent);
                                temp.GetComponent<ScorePreFab>().rank.text = (entry.Rank).ToString() + ".";
                                temp.GetComponent<ScorePreFab>().name.text = (entry.UserName);
                                float tempFloat = (float)entry.GetNumberValue("time") / 1000.0f;
                                temp.GetComponent<ScorePreFab>().time.text = (tempFloat.ToString("00.000"));
                                temp.transform.localScale = new Vector3(1f, 1f, 1f);
                                temp.AddComponent<ScaleUpAndColor>();
                                break;
                            }
                        }
                    }
                });
            }
            else if (WinScreen.cheater == false)
            {
                GameObject temp = Instantiate(scorePrefab2);
                temp.SetActive(true);
                temp.transform.SetParent(scorePrefab2.transform.parent);
                temp.GetComponent<ScorePreFab>().ActiveNotACheater();
                temp.transform.localScale = new Vector3(1f, 1f, 1f);
                temp.AddComponent<ScaleUpAndColor>();
                temp.GetComponent<ScaleUpAndColor>().downScale = 1.2f;
                temp.GetComponent<ScaleUpAndColor>().upScale = 1.0f;
            }
        }
        );
    }
    IEnumerator StartFade()
    {
        foreach (StarFade star in Singleton<ScreenManager>.instance.gameObject.GetComponentsInChildren<StarFade>(true))
        {
            star.gameObject.SetActive(true);
        }
        Singleton<ScreenManager>.instance.gameObject.GetComponentInChildren<StarFade>().GetComponent<Animator>().SetTrigger("Fade");

        yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(1));
        triggered = true;
        normal.TransitionTo(0);
        PlayerVibration.instance.Reset();

        PoolManager.instance.DeSpawnAll();
        Singleton<ScreenManager>.instance.Push<GameScreen>();
        Application.LoadLevel("Level" + UIScreen.currentLevel.ToString());
    }
}
