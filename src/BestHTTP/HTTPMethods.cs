namespace BestHTTP
{
    /// <summary>
    /// Http methods for the the http sent out to the server.
    /// </summary>
    public enum HTTPMethods : byte { Get, Head, Post, Put, Delete, Patch }
}
