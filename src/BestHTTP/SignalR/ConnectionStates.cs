namespace BestHTTP.SignalR
{
	/// <summary>
	/// The possibles states of the SignalR <see cref="Connection"/>.
	/// </summary>
    public enum ConnectionStates
    {
        /// <summary>
        /// The Connection only created and initializd.
        /// </summary>
        Initial,

        /// <summary>
        /// The authenticator is running.
        /// </summary>
        Authenticating,

        /// <summary>
        /// The negotiation with the server is running.
        /// </summary>
        Negotiating,

        /// <summary>
        /// The connection is trying to connect to the server.
        /// </summary>
        Connecting,

        /// <summary>
        /// Connection and authentication successfully established.
        /// </summary>
        Connected,

        /// <summary>
        /// The client is trying to reconnect to the server.
        /// </summary>
        Reconnecting,

        /// <summary>
        /// The connection is closed.
        /// </summary>
        Closed
    }
}
