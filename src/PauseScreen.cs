using UnityEngine;

//pause screen, GameScreen freezes the world when this covers it and unfreezes it when this pops
public class PauseScreen : UIScreen
{
    // Set while the level is being left for the menu; BossEnd reads it so the boss level does not
    // keep its unlocks. GameScreen clears it on the next push.
    public static bool mainMenu;

    public void OnResumeButton()
    {
        Singleton<ScreenManager>.instance.Pop();        //back to the game
    }

    public void OnMenuButton()
    {
        mainMenu = true;
        Application.LoadLevel(0);                       //leave the level for the menu scene
        Singleton<ScreenManager>.instance.Push<MainMenuScreen>();
    }

    protected override void Update()
    {
        base.Update();
        // The Back button resumes like the on-screen button.
        if (Input.GetButtonDown("Back"))
        {
            Singleton<ScreenManager>.instance.Pop();
        }
    }
}
