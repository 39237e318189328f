/*
 * Shows the top ten times for levels one to three and returns to the previous screen on Back. Each
 * push clears old rows, registers the device under a fixed display name and sends three separate
 * leaderboard requests. Each callback clones its own row template under that template's parent.
 * The callbacks run whenever each response arrives, so the three lists may fill in any order.
 */
using UnityEngine;
using UnityEngine.UI;
using GameSparks.Api.Responses;
using GameSparks.Api.Requests;

public class LeaderBoardScreen : UIScreen
{
	public GameObject scores;
	public GameObject scorePrefab;
	public GameObject scorePrefab2;
	public GameObject scorePrefab3;

	/// <summary>
	/// Hides the first two row templates so that only their clones show. The search in OnPush skips
	/// inactive objects by default, so these templates survive the cleanup. scorePrefab3 is not
	/// hidden here.
	/// </summary>
	void Awake(){
		scorePrefab.SetActive(false);
		scorePrefab2.SetActive(false);
	}

    protected override void Update()
    {
        base.Update();
        // Back pops this screen from ScreenManager, the same as OnBackButton.
        if(Input.GetButtonDown("Back"))
            ScreenManager.instance.Pop();
    }

	public override void OnPush()
	{
		base.OnPush();
		//delete scores for when it opens up several times
		foreach(ScorePreFab score in GetComponentsInChildren<ScorePreFab>())
			Destroy(score.gameObject);

		//Push the name of the individual to the leader board
		new DeviceAuthenticationRequest()
		    .SetDisplayName("Player")
		    .Send((response) => {
				// The result is only logged; the leaderboard requests below are sent without
				// waiting for it.
				if (response.HasErrors)
				{
					Debug.Log("Could not set the name");
				}
				else
				{
					Debug.Log("Name has been set"); 	
				}
		});
		
		// Each level asks for ten entries and puts its clones beside its own template, so the
		// three lists stay apart.
		new LeaderboardDataRequest()
			.SetLeaderboardShortCode("timeLeaderboard.level.level1")
			.SetEntryCount(10)
			.Send((response) => {
				if (response.HasErrors)
				{
					Debug.Log("Could not get the Leader Board");
				}
				else
				{
					Debug.Log("The Leader Board has been retrieved"); 	
					//instantiate the prefabs for each score
					foreach(var entry in response.Data)
					{
						GameObject newScorePrefab = Instantiate(scorePrefab);
						newScorePrefab.SetActive(true);
						newScorePrefab.transform.SetParent(scorePrefab.transform.parent);
						newScorePrefab.GetComponent<ScorePreFab>().rank.text = entry.Rank.ToString()+".";
						newScorePrefab.GetComponent<ScorePreFab>().name.text = entry.UserName;
						// Dividing by 1000 and formatting as 00.000 turns a stored 65432 into
						// 65.432.
						float tempTime = entry.GetNumberValue("time").Value/1000f;
						newScorePrefab.GetComponent<ScorePreFab>().time.text = tempTime.ToString("00.000");
						// Local scale is reset to one because SetParent keeps world scale by
						// default and would otherwise rescale the row.
						newScorePrefab.transform.localScale = new Vector3(1f,1f,1f);
					}
					
				}
				
		});

		new LeaderboardDataRequest()
			.SetLeaderboardShortCode("timeLeaderboard.level.level2")
			.SetEntryCount(10)
			.Send((response) => {
				if (response.HasErrors)
				{
					Debug.Log("Could not get the Leader Board");
				}
				else
				{
					Debug.Log("The Leader Board has been retrieved"); 	
					//instantiate the prefabs for each score
					foreach(var entry in response.Data)
					{
						GameObject newScorePrefab = Instantiate(scorePrefab2);
						newScorePrefab.SetActive(true);
						newScorePrefab.transform.SetParent(scorePrefab2.transform.parent);
						newScorePrefab.GetComponent<ScorePreFab>().rank.text = entry.Rank.ToString()+".";
						newScorePrefab.GetComponent<ScorePreFab>().name.text = entry.UserName;
						float tempTime = entry.GetNumberValue("time").Value/1000f;
						newScorePrefab.GetComponent<ScorePreFab>().time.text = tempTime.ToString("00.000");
						newScorePrefab.transform.localScale = new Vector3(1f,1f,1f);
					}
				}
				
		});

		new LeaderboardDataRequest()
			.SetLeaderboardShortCode("timeLeaderboard.level.level3")
			.SetEntryCount(10)
			.Send((response) => {
				if (response.HasErrors)
				{
					Debug.Log("Could not get the Leader Board");
				}
				else
				{
					Debug.Log("The Leader Board has been retrieved"); 	
					//instantiate the prefabs for each score
					foreach(var entry in response.Data)
					{
						GameObject newScorePrefab = Instantiate(scorePrefab3);
						newScorePrefab.SetActive(true);
						newScorePrefab.transform.SetParent(scorePrefab3.transform.parent);
						newScorePrefab.GetComponent<ScorePreFab>().rank.text = entry.Rank.ToString()+".";
						newScorePrefab.GetComponent<ScorePreFab>().name.text = entry.UserName;
						float tempTime = entry.GetNumberValue("time").Value/1000f;
						newScorePrefab.GetComponent<ScorePreFab>().time.text = tempTime.ToString("00.000");
						newScorePrefab.transform.localScale = new Vector3(1f,1f,1f);
					}
					
				}
				
		});
	}

    /// <summary>
    /// Pops this screen, the same as the Back input in Update.
    /// </summary>
    public void OnBackButton()
    {
        ScreenManager.instance.Pop();
    }


}
