using UnityEngine;
using XInputDotNetPure;

//rumbles the first player's pad on hits and ground pounds
public class PlayerVibration : Singleton<PlayerVibration>
{
    public float strength = 1f;                     //motor speed for both motors, 0 to 1

    public void Impact()
    {
        GamePad.SetVibration(PlayerIndex.One, strength, strength);
    }

    // Stops the motors. Called after every impact and whenever the game changes screen, so the pad
    // never keeps shaking.
    public void Reset()
    {
        GamePad.SetVibration(PlayerIndex.One, 0, 0);
    }
}
