// Stands in for BestHTTP's HTTPRequest: sends one request with .NET's HttpClient and raises
// Callback on the engine's frame loop, as BestHTTP does on Unity's main thread. An aborted
// request never calls back.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace BestHTTP
{
    public enum HTTPRequestStates
    {
        Initial,
        Processing,
        Finished,
        Error,
        Aborted,
        ConnectionTimedOut,
        TimedOut
    }

    public class HTTPRequest
    {
        private readonly Uri _uri;
        private readonly HTTPMethods _method;
        private readonly List<KeyValuePair<string, string>> _fields = new List<KeyValuePair<string, string>>();
        private readonly List<KeyValuePair<string, string>> _headers = new List<KeyValuePair<string, string>>();
        private CancellationTokenSource _abort;

        public OnRequestFinishedDelegate Callback { get; set; }
        public HTTPRequestStates State { get; private set; }
        public HTTPResponse Response { get; private set; }
        // Nothing is cached by this stand-in, so every request goes to the server.
        public bool DisableCache { get; set; }
        public TimeSpan Timeout { get; set; }
        public TimeSpan ConnectTimeout { get; set; }

        public HTTPRequest(Uri uri, HTTPMethods methodType)
        {
            _uri = uri;
            _method = methodType;
            Timeout = TimeSpan.FromSeconds(60);
            ConnectTimeout = TimeSpan.FromSeconds(20);
        }

        public void AddField(string fieldName, string value)
        {
            _fields.Add(new KeyValuePair<string, string>(fieldName, value));
        }

        public void AddHeader(string name, string value)
        {
            _headers.Add(new KeyValuePair<string, string>(name, value));
        }

        public HTTPRequest Send()
        {
            State = HTTPRequestStates.Processing;
            _abort = new CancellationTokenSource();
            CancellationToken abort = _abort.Token;
            Task.Run(() => Run(abort));
            return this;
        }

        public void Abort()
        {
            if (State != HTTPRequestStates.Processing)
            {
                return;
            }
            State = HTTPRequestStates.Aborted;
            _abort.Cancel();
        }

        private async Task Run(CancellationToken abort)
        {
            HTTPRequestStates state;
            HTTPResponse response = null;
            using (CancellationTokenSource timeout = CancellationTokenSource.CreateLinkedTokenSource(abort))
            using (SocketsHttpHandler handler = new SocketsHttpHandler { ConnectTimeout = ConnectTimeout, CookieContainer = Cookies.CookieJar.container })
            using (HttpClient client = new HttpClient(handler) { Timeout = System.Threading.Timeout.InfiniteTimeSpan })
            {
                timeout.CancelAfter(Timeout);
                try
                {
                    HttpRequestMessage message = new HttpRequestMessage(new HttpMethod(_method.ToString().ToUpperInvariant()), _uri);
                    if (_fields.Count > 0)
                    {
                        message.Content = new FormUrlEncodedContent(_fields);
                    }
                    foreach (KeyValuePair<string, string> header in _headers)
                    {
                        message.Headers.TryAddWithoutValidation(header.Key, header.Value);
                    }
                    HttpResponseMessage reply = await client.SendAsync(message, timeout.Token);
                    response = new HTTPResponse((int)reply.StatusCode, await reply.Content.ReadAsStringAsync(timeout.Token));
                    state = HTTPRequestStates.Finished;
                }
                catch (OperationCanceledException)
                {
                    // Our own token fired for Abort or Timeout; otherwise the handler gave up
                    // connecting.
                    state = abort.IsCancellationRequested ? HTTPRequestStates.Aborted
                        : timeout.IsCancellationRequested ? HTTPRequestStates.TimedOut
                        : HTTPRequestStates.ConnectionTimedOut;
                }
                catch (Exception e)
                {
                    // BestHTTP keeps the failure on the request's Exception property, but this
                    // stub has no such property and only logs the message.
                    Debug.LogWarning("HTTPRequest " + _uri + ": " + e.Message);
                    state = HTTPRequestStates.Error;
                }
            }
            EngineLoop.RunOnMainThread(() => Finish(state, response));
        }

        private void Finish(HTTPRequestStates state, HTTPResponse response)
        {
            // BestHTTP still invokes Callback with State set to Aborted, but this stub drops the
            // result of an aborted request.
            if (State == HTTPRequestStates.Aborted)
            {
                return;
            }
            State = state;
            Response = response;
            if (Callback != null)
            {
                Callback(this, response);
            }
        }
    }

    /// <summary>
    /// BestHTTP's response also carries headers, the raw bytes and IsSuccess, but this stub keeps
    /// only the status code and the body as text.
    /// </summary>
    public class HTTPResponse
    {
        public int StatusCode { get; private set; }
        public string DataAsText { get; private set; }

        public HTTPResponse(int statusCode, string dataAsText)
        {
            StatusCode = statusCode;
            DataAsText = dataAsText;
        }
    }
}
