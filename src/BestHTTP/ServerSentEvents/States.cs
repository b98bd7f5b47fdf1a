namespace BestHTTP.ServerSentEvents
{
    /// <summary>
    /// Possible states of the EventSource. These are in a very close relation with <see cref="BestHTTP.HTTPRequestStates"/>.
    /// Initial is <see cref="BestHTTP.HTTPRequestStates.Initial"/>.
    /// Connecting is after the handshake, and just before <see cref="Open"/>.
    /// Open is after the handshake.
    /// Closing is after close is called by the user.
    /// Closed is the final, after close succesfully handled, and after requests states are <see cref="BestHTTP.HTTPRequestStates.Finished"/>.
    /// </summary>
    public enum States
    {
        /// <summary>
        /// Values 0 to 5 in declared order; Initial is the default state.
        /// </summary>
        Initial,
        Connecting,
        Open,
        /// <summary>
        /// Retrying sits between Open and Closing in the numeric order.
        /// </summary>
        Retrying,
        Closing,
        Closed
    }
}
