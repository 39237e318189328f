// Stand-in for XInputDotNetPure (a gamepad, a device): keeps the last vibration set on each pad, readable back.
namespace XInputDotNetPure
{
    public enum PlayerIndex
    {
        One,
        Two,
        Three,
        Four
    }

    public static class GamePad
    {
        private static readonly float[] leftMotor = new float[4];
        private static readonly float[] rightMotor = new float[4];

        public static void SetVibration(PlayerIndex playerIndex, float leftMotorValue, float rightMotorValue)
        {
            leftMotor[(int)playerIndex] = leftMotorValue;
            rightMotor[(int)playerIndex] = rightMotorValue;
        }

        // The last values set on that pad (0, 0 before any).
        public static void GetVibration(PlayerIndex playerIndex, out float leftMotorValue, out float rightMotorValue)
        {
            leftMotorValue = leftMotor[(int)playerIndex];
            rightMotorValue = rightMotor[(int)playerIndex];
        }
    }
}
