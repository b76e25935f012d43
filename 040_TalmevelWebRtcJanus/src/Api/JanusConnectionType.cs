/*
 * Connection schemes: HTTP and WebSocket, each plain or TLS, plus Unknown, which is the default
 * value.
 */
namespace Talmevel.WebRtc.Janus.Api
{
    public enum JanusConnectionType
    {
        Unknown,
        Http,
        Https,
        Ws,
        Wss
    }
}
