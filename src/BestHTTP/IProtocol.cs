namespace BestHTTP
{
    /// <summary>
    /// A protocol that handles its own events once the request is upgraded.
    /// </summary>
    public interface IProtocol
    {
        /// <summary>
        /// Read-only; implementers report through it whether the protocol is closed.
        /// </summary>
        bool IsClosed { get; }

        void HandleEvents();
    }
}
