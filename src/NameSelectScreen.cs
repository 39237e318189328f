using UnityEngine;
using GameSparks.Api.Requests;

//name entry before a level, the name is what the leaderboards show
public class NameSelectScreen : UIScreen
{
    // Static, so the leaderboard screens can find the player's own row by it.
    public static new string name;                  //the player's name

    //called when the name field ends editing
    public void OnNameEntered(string enteredName)
    {
        // An empty name is refused, so the player stays here until one is typed.
        if (string.IsNullOrEmpty(enteredName))
        {
            return;
        }

        name = enteredName;

        //log in with the name, so the times posted after a level go under it
        new DeviceAuthenticationRequest()
        .SetDisplayName(name)
        .Send((response) =>
        {
            if (response.HasErrors)
            {
                Debug.Log("Could not set the name");
            }
            else
            {
                Debug.Log("Name has been set");
            }
        });

        Singleton<ScreenManager>.instance.Push<GameScreen>();       //start the level
    }
}
