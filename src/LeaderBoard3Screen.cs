/*
 * Shows the level three time leaderboard after a run and lets the player restart the level. OnPush
 * clears old rows, asks the server for the top nine entries and clones the scorePrefab3 template
 * once per entry, highlighting the current player. It then adds one extra row for a cheat run, for
 * a player who is missing from the top nine, or for a player who was found in it. Update watches
 * the Jump button, and StartFade fades the screen out and reloads the level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GameSparks.Api.Responses;
using GameSparks.Api.Requests;

public class LeaderBoard3Screen : UIScreen {

	public GameObject scorePrefab3;
	/// <summary>
	/// Set in the first callback when the player, not marked as a cheater, appears among the top
	/// rows; it decides which extra row follows.
	/// </summary>
	bool foundName;
	/// <summary>
	/// True while a restart may begin; Jump clears it and only StartFade sets it back after its
	/// one-second wait, so repeated presses start one fade.
	/// </summary>
	bool triggered = true;

	void Update(){
		if (Input.GetButtonDown("Jump") && triggered){
			StartCoroutine(StartFade());
			triggered = false;
		}
	}


	public override void OnPush()
	{
		base.OnPush();
		//delete scores for when it opens up several times
		foreach(ScorePreFab score in GetComponentsInChildren<ScorePreFab>())
			Destroy(score.gameObject);
		// Reset on every push, because the screen can be opened more than once and a stale true
		// would skip the lookup below.
		foundName = false;

		new LeaderboardDataRequest()
			.SetLeaderboardShortCode("timeLeaderboard.level.level3")
			.SetEntryCount(9)
			.Send((response) => {
				if (response.HasErrors)
				{
					Debug.Log("Could not get the Leader Board");
					
				}
				else
				{
					Debug.Log("The Leader Board has been retrieved");
					//instantiate the prefabs for each score
					
					
					int i = 0;
					foreach(var entry in response.Data)
					{
						// Caps the list at nine rows even if the server returns more entries.
						if (i < 9){
						    GameObject newScorePrefab = Instantiate(scorePrefab3);
							newScorePrefab.SetActive(true);
							newScorePrefab.transform.SetParent(scorePrefab3.transform.parent);
							newScorePrefab.GetComponent<ScorePreFab>().rank.text = entry.Rank.ToString()+".";
							newScorePrefab.GetComponent<ScorePreFab>().name.text = entry.UserName;
							// The stored time is divided by 1000 and shown with at least two whole
							// digits and three decimals, so 12345 becomes 12.345 and 5000 becomes
							// 05.000.
							float tempTime = entry.GetNumberValue("time").Value/1000f;
							newScorePrefab.GetComponent<ScorePreFab>().time.text = tempTime.ToString("00.000");
							// SetParent keeps world scale by default, so local scale is reset to
							// one to keep the row from growing or shrinking under a scaled parent.
							newScorePrefab.transform.localScale = new Vector3(1f,1f,1f);
							i++;
				
							//change color if the user is the player who completed the level
							if (entry.UserName == NameSelectScreen.name && !WinScreen.cheater){
								newScorePrefab.AddComponent<ScaleUpAndColor>();
								foundName = true;
							}
						}
							
					}
					
				}
				
				// Runs even after a failed request; foundName is then still false, so a
				// non-cheater falls through to the hundred-entry lookup.
				if (WinScreen.cheater){
					//special case for cheating
					GameObject newScorePrefab = Instantiate(scorePrefab3);
					newScorePrefab.SetActive(true);
					newScorePrefab.transform.SetParent(scorePrefab3.transform.parent);
					newScorePrefab.GetComponent<ScorePreFab>().ActiveCheat();
					newScorePrefab.transform.localScale = new Vector3(1f,1f,1f);
					newScorePrefab.AddComponent<ScaleUpAndColor>();
					newScorePrefab.GetComponent<ScaleUpAndColor>().downScale = 1.2f;
					newScorePrefab.GetComponent<ScaleUpAndColor>().upScale = 1f;
				}
				else if (!foundName){
					//special case of id list is full and player would have been at the last place
					new LeaderboardDataRequest()
					.SetLeaderboardShortCode("timeLeaderboard.level.level3")
					.SetEntryCount(100)
					.Send((response2) => {
						if (response2.HasErrors)
						{
							Debug.Log("Could not get user data");
						}
						else
						{
							// Only the first entry matching the player's name gets a row; if none
							// of the hundred match, nothing is added.
							foreach(var entry in response2.Data)
							{
								if (entry.UserName == NameSelectScreen.name){
									GameObject newScorePrefab = Instantiate(scorePrefab3);
									newScorePrefab.SetActive(true);
									newScorePrefab.transform.SetParent(scorePrefab3.transform.parent);
									newScorePrefab.GetComponent<ScorePreFab>().rank.text = entry.Rank.ToString()+".";
									newScorePrefab.GetComponent<ScorePreFab>().name.text = entry.UserName;
									float tempTime = entry.GetNumberValue("time").Value/1000f;
									newScorePrefab.GetComponent<ScorePreFab>().time.text = tempTime.ToString("00.000");
									newScorePrefab.transform.localScale = new Vector3(1f,1f,1f);
									newScorePrefab.AddComponent<ScaleUpAndColor>();
									break;
								}
							}
						}
					});
				}
				else if(!WinScreen.cheater){
					//special case if the user didn't cheat but got cancelled out by all the cheaters
					GameObject newScorePrefab = Instantiate(scorePrefab3);
					// Reached only when the player is not a cheater and was found in the top nine.
					newScorePrefab.SetActive(true);
					newScorePrefab.transform.SetParent(scorePrefab3.transform.parent);
					newScorePrefab.GetComponent<ScorePreFab>().ActiveNotACheater();
					newScorePrefab.transform.localScale = new Vector3(1f,1f,1f);
					newScorePrefab.AddComponent<ScaleUpAndColor>();
					newScorePrefab.GetComponent<ScaleUpAndColor>().downScale = 1.2f;
					newScorePrefab.GetComponent<ScaleUpAndColor>().upScale = 1f;
				}
				
		});
	}

	IEnumerator StartFade(){
		// Passing true includes inactive StarFade objects, so every one is switched on before the
		// fade.
		foreach (StarFade star in ScreenManager.instance.gameObject.GetComponentsInChildren<StarFade>(true)){
            star.gameObject.SetActive(true);
            
        }
        // Only the first StarFade found receives the Fade trigger.
        ScreenManager.instance.gameObject.GetComponentInChildren<StarFade>().GetComponent<Animator>().SetTrigger("Fade");
		yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(1f));
		triggered = true;
		normal.TransitionTo(0f);
		PlayerVibration.instance.Reset();
		PoolManager.instance.DeSpawnAll();
		ScreenManager.instance.Push<GameScreen>();
		// The scene name is built from the current level number, so level 3 loads Level3.
		Application.LoadLevel("Level" + UIScreen.currentLevel.ToString());
	}


}
