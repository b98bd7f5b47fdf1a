namespace BestHTTP
{
    /// <summary>
    /// Supported protocols to retrieve or work with data when a request has been finished. Determined by the URL scheme and only available when the <see cref="HTTPRequest.ProtocolHandler"/> is set to <see cref="BestHTTP.SupportedProtocols.AutoDetect"/>! Note, that most of them has sub-modules, that need to be played nice with to provide correct functionality.
    /// </summary>
    public enum SupportedProtocols
    {
        /// <summary>
        /// Couldn't determine the protocol.
        /// </summary>
        Unknown,

        /// <summary>
        /// A simple HTTP/1 response. <see cref="HTTPRequest.Response"/> are closed by the server.
        /// </summary>
        HTTP,

        /// <summary>
        /// <see cref="BestHTTP.WebSocket"/> protocol. For this to work correctly, you have to enable <see cref="BestHTTP.WebSocket.WebSocket"/> by calling <code>BestHTTP.WebSocket.WebSocket.Enable = true;</code> .
        /// </summary>
        WebSocket,

        /// <summary>
        /// <see cref="BestHTTP.ServerSentEvents"/> protocol. Server Side Events are run on a separate tread. For this to work correctly, you have to enable <see cref="BestHTTP.ServerSentEvents"/> by calling <code>BestHTTP.ServerSentEvents.EventSource.Enable = true;</code> .
        /// </summary>
        ServerSentEvents
    }
}
