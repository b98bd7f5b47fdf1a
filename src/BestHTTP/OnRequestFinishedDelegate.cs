namespace BestHTTP
{
    /// <summary>
    /// Request finished callback.
    /// </summary>
    public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);
}
