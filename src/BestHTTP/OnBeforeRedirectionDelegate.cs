using System;

namespace BestHTTP
{
    /// <summary>
    /// Called before a redirect request will be made. Return false to stop the redirection.
    /// </summary>
    /// <param name="originalRequest">The original request.</param>
    /// <param name="response">The received response to the led to this redirection request.</param>
    /// <param name="redirectUri">The new Uri that the request will be redirected.</param>
    public delegate bool OnBeforeRedirectionDelegate(HTTPRequest originalRequest, HTTPResponse response, Uri redirectUri);
}
