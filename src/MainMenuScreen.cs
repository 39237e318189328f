using UnityEngine;

//main menu, the level buttons and the ones for modes, leaderboards and credits
public class MainMenuScreen : UIScreen
{
    //level button, level is the number in the level's scene name ("Level" + level)
    public void OnPlayButton(int level)
    {
        UIScreen.currentLevel = level;                              //GameScreen loads the level from this
        Singleton<ScreenManager>.instance.Push<NameSelectScreen>(); //ask for the name first, for the leaderboards
    }

    // Each of these screens pops back here with its Back button.
    public void OnCheatButton()
    {
        Singleton<ScreenManager>.instance.Push<CheatScreen>();
    }

    public void OnLeaderBoardButton()
    {
        Singleton<ScreenManager>.instance.Push<LeaderBoardScreen>();
    }

    public void OnCreditsButton()
    {
        Singleton<ScreenManager>.instance.Push<CreditsScreen>();
    }
}
