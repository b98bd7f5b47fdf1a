#if UNITY_WEBGL && !UNITY_EDITOR
    #define BESTHTTP_DISABLE_CACHING
#endif

using System;
using System.Collections.Generic;

using BestHTTP.Extensions;
using BestHTTP.Authentication;
using BestHTTP.Cookies;
using BestHTTP.Decompression.Zlib;

#if NETFX_CORE
using Windows.Networking;
using Windows.Networking.Sockets;
using Windows.Storage.Streams;
#endif

#if !UNITY_WEBPLAYER || UNITY_EDITOR
using BestHTTP.WebSocket;
#endif

#if !BESTHTTP_DISABLE_SERVERSENT_EVENTS
using BestHTTP.ServerSentEvents;
#endif

namespace BestHTTP
{
    #region Delegate Definitions

    /// <summary>
    /// Request's upload progress callback.
    /// </summary>
    public delegate void OnUploadProgressDelegate(HTTPRequest originalRequest, long uploaded, long uploadLength);

    /// <summary>
    /// Request's download progress callback.
    /// </summary>
    public delegate void OnDownloadProgressDelegate(HTTPRequest originalRequest, int downloaded, int downloadLength);

    /// <summary>
    /// Delegate for enumerating headers.
    /// </summary>
    public delegate void OnHeaderEnumerationDelegate(string header, List<string> values);

    #endregion

}
