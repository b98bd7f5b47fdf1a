namespace BestHTTP.SignalR
{
    /// <summary>
    /// Called when the server sends a non-hub message.
    /// </summary>
    /// <param name="connection">The originator connection.</param>
    /// <param name="data">The data that the server sent.</param>
    public delegate void OnNonHubMessageDelegate(Connection connection, object data);
}
