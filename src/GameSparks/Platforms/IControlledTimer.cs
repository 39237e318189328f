/*
 * Timer contract whose time is advanced from outside by calling Update with a tick count.
 */
namespace GameSparks.Platforms
{
    public interface IControlledTimer : IGameSparksTimer
    {
	    void Update(long ticks);
    }
}
