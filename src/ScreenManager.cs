using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Stack of menu screens. Its children are every UIScreen (inactive until pushed) and the
/// CircleFade and StarFade objects. Pushing hides the top screen and shows the new one; popping
/// goes back to the one below.
/// </summary>
public class ScreenManager : Singleton<ScreenManager>
{
    public UIScreen startScreen;                    //first screen shown (the bumper)

    private Stack<UIScreen> screens = new Stack<UIScreen>();

    void Start()
    {
        Push(startScreen);
    }

    public void Push<T>() where T : UIScreen
    {
        // Screens are children of this object, found even while inactive.
        Push(GetComponentInChildren<T>(true));
    }

    public void Pop()
    {
        UIScreen popped = screens.Pop();
        popped.OnPop();

        // The screen below comes back, told which one was on top of it.
        if (screens.Count > 0)
        {
            screens.Peek().OnReturn(popped);
        }
    }

    void Push(UIScreen screen)
    {
        // A screen that is already on the stack (GameScreen on a restart) is simply pushed again.
        if (screens.Count > 0)
        {
            screens.Peek().OnLeave(screen);
        }

        screens.Push(screen);
        screen.OnPush();
    }
}
