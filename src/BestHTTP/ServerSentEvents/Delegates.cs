/*
 * Callback signatures for an EventSource: general events, messages, errors, named events, state
 * changes, and a retry callback that returns a bool.
 */
namespace BestHTTP.ServerSentEvents
{
    public delegate void OnGeneralEventDelegate(EventSource eventSource);

    public delegate void OnMessageDelegate(EventSource eventSource, Message message);

    public delegate void OnErrorDelegate(EventSource eventSource, string error);

    public delegate bool OnRetryDelegate(EventSource eventSource);

    public delegate void OnEventDelegate(EventSource eventSource, Message message);

    public delegate void OnStateChangedDelegate(EventSource eventSource, States oldState, States newState);
}
