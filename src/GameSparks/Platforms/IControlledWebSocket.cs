/*
 * WebSocket contract that lets the caller raise its open, close, error and message events directly
 * and read an integer socket id.
 */
using UnityEngine;

namespace GameSparks.Platforms
{
    public interface IControlledWebSocket : IGameSparksWebSocket
    {
        void TriggerOnClose();
        void TriggerOnOpen();
        void TriggerOnError(string message);
        void TriggerOnMessage(string message);
        int SocketId { get; }
    }
}
