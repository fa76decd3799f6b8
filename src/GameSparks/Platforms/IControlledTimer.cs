/*
 * Timer contract whose time is moved forward by an outside caller passing ticks.
 */
namespace GameSparks.Platforms
{
	public interface IControlledTimer : IGameSparksTimer
	{
		void Update(long ticks);
	}
}
