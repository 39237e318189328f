using UnityEngine;

//a simple screen that would allow us to construct the EXTREMELY SIMPLE credits
public class CreditsScreen : UIScreen
{
    public void OnBackButton()
    {
        Singleton<ScreenManager>.instance.Pop();
    }

    protected override void Update()
    {
        base.Update();
        // The Back button pops like the on-screen button, so keyboard and controller users get the
        // same exit.
        if (Input.GetButtonDown("Back"))
        {
            Singleton<ScreenManager>.instance.Pop();
        }
    }
}
