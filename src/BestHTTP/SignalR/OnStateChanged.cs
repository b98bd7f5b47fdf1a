using System;

namespace BestHTTP.SignalR
{
    /// <summary>
    /// Delegate for the OnStateChanged events of the connection.
    /// </summary>
    /// <param name="connection">The originator connection.</param>
    /// <param name="oldState">The old State of the connection.</param>
    /// <param name="newState">The new state of the connection.</param>
    public delegate void OnStateChanged(Connection connection, ConnectionStates oldState, ConnectionStates newState);
}
