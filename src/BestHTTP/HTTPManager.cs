using BestHTTP.Extensions;
using BestHTTP.Connections;
using BestHTTP.Logger;

#if NETFX_CORE
using Windows.Networking;
using Windows.Networking.Sockets;
using Windows.Security.Cryptography;
using Windows.Storage.Streams;
#endif

#if ENABLE_BUILTIN_CACHING && !NETFX_CORE
using BestHTTP.TypeConverters;
#endif

#if !BESTHTTP_DISABLE_WEBSOCKET && (!UNITY_WEBPLAYER || UNITY_EDITOR)
using BestHTTP.WebSocket;
#endif

#if !BESTHTTP_DISABLE_SERVERSENT_EVENTS
using BestHTTP.ServerSentEvents;
#endif

namespace BestHTTP
{
    /// <summary>
    /// Connection information from HTTPManager.
    /// </summary>
    internal delegate void HTTPConnectionRecycledDelegate(ConnectionBase conn);
}
