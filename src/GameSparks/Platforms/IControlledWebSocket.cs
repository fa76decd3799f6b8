/*
 * WebSocket whose open, close, error and message events are fired on demand by an outside driver.
 */
using System;

namespace GameSparks.Platforms
{
	public interface IControlledWebSocket : IGameSparksWebSocket
	{
		int SocketId { get; }
		void TriggerOnClose();
		void TriggerOnOpen();
		void TriggerOnError(String message);
		void TriggerOnMessage(String message);
		bool Update();
	}
}
