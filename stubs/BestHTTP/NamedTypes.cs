// Stands in for the BestHTTP types that the in-tree delegate files only name (no member is used),
// and for the BestHTTP.WebSocket namespace that they name in a using.
namespace BestHTTP.Connections
{
    public class ConnectionBase
    {
    }
}

namespace BestHTTP.SignalR
{
    public class Connection
    {
    }

    public enum RequestTypes
    {
    }
}

namespace BestHTTP.ServerSentEvents
{
    public class EventSource
    {
    }

    public class Message
    {
    }
}

namespace BestHTTP.WebSocket
{
}
