// Stand-in for the GameSparks SDK's platform interfaces; nothing calls their members.
namespace GameSparks.Platforms
{
    public interface IGameSparksTimer { }
    public interface IGameSparksWebSocket { }
}
