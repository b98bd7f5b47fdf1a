/*
 * Wraps a BestHTTP request for form POSTs and plain GETs and reports the outcome through
 * caller-supplied callbacks. The constructor only stores the URL, method, parameters and
 * callbacks. Send builds the underlying request. For POST it also adds encoded form fields and a
 * Signature header. It then installs the result handler, sets the DeviceType and Version headers
 * and the timeouts, and sends. The handler maps the final request state either to the success
 * callback, with the body text, or to the failure callback, with an integer code, and then calls
 * finishCallback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using UnityEngine;
using BestHTTP;

public class HttpRequest
{
    public int requestId;
    private string _url;
    private string _method;
    private System.Collections.Generic.Dictionary<string, string> _requestParameters;
    private Action<string, HttpRequest, BestHTTP.HTTPResponse> _successCallback;
    private Action<int, HttpRequest> _failedCallback;
    private BestHTTP.HTTPRequest _request;
    //计时器
    public float timeOut { get; set; }
    //是否是后台任务
    public bool isBackground { get; set; }

    //请求结束后的回调
    public Action<HttpRequest> finishCallback;

    /// <summary>
    /// Nothing is checked or sent here; timeOut must be set before Send, which reads it once when
    /// it configures the request.
    /// </summary>
    public HttpRequest(string url, string method, Dictionary<string, string> requestParameters, Action<string, HttpRequest, HTTPResponse> callback, Action<int, HttpRequest> errorCallback)
    {
        _url = url;
        _method = method;
        _requestParameters = requestParameters;
        _successCallback = callback;
        _failedCallback = errorCallback;
    }

    public string GetUrl()
    {
        return _url;
    }

    public void Send()
    {
        // The method match is case-sensitive, so only "post" and "get" are accepted and "POST"
        // falls through to the error branch.
        if (_method == "post")
        {
            _request = new HTTPRequest(new Uri(_url), BestHTTP.HTTPMethods.Post);

            // With a null dictionary the POST carries no fields, and the signature covers the key
            // string alone.
            if (_requestParameters != null)
            {
                foreach (string key in _requestParameters.Keys)
                {
                    string value;
                    _requestParameters.TryGetValue(key, out value);
                    // The field holds the value after PlayfabManager.EncodeString, while
                    // addSignature signs the raw, unencoded value.
                    _request.AddField(key, PlayfabManager.EncodeString(value));
                }
            }

            // This must run after the request object exists, because it adds the Signature header
            // to it.
            addSignature();

        }
        else if (_method == "get")
        {
            // GET ignores the parameter dictionary and sends no Signature header.
            _request = new HTTPRequest(new Uri(_url), BestHTTP.HTTPMethods.Get);
        }
        else
        {
            // An unknown method returns before any request is built, so no callback or
            // finishCallback runs and Abort stays a no-op.
            Debug.LogError("invalid send type :" + _method);
            return;
        }
        // The handler is installed before Send so that it is in place when the request completes.
        _request.Callback = (BestHTTP.HTTPRequest request, BestHTTP.HTTPResponse response) =>
        {
            try
            {
                // Failure codes: the HTTP status for non-200 replies, the status or -1 on Error,
                // -2 on connect timeout, -1 on timeout, -3 on any other state or on a 200 reply
                // the success callback throws on. Aborted calls neither callback.
                switch (request.State)
                {
                    // Full download finished
                    case BestHTTP.HTTPRequestStates.Finished:
                        {
                            int status = response.StatusCode;

                            // call web and parse success
                            if (status == 200)
                            {
                                if (_successCallback != null)
                                {
                                    _successCallback(response.DataAsText, this, response);
                                }
                            }
                            else
                            {
                                if (_failedCallback != null)
                                {
                                    _failedCallback(status, this);
                                }
                            }
                            break;
                        }
                    case BestHTTP.HTTPRequestStates.Error:
                        {
                            // Error can arrive with no response, so the status falls back to -1.
                            int status = response == null ? -1 : response.StatusCode;
                            if (_failedCallback != null)
                            {
                                _failedCallback(status, this);
                            }

                            break;
                        }
                    case BestHTTP.HTTPRequestStates.ConnectionTimedOut:
                        {
                            if (_failedCallback != null)
                            {
                                _failedCallback(-2, this);
                            }
                            break;
                        }
                    case BestHTTP.HTTPRequestStates.TimedOut:
                        {
                            if (_failedCallback != null)
                            {
                                _failedCallback(-1, this);
                            }
                            break;
                        }
                    case BestHTTP.HTTPRequestStates.Aborted:
                        {
                            Debug.LogWarning("http request aborted!");
                            break;
                        }
                    default:
                        {
                            if (_failedCallback != null)
                            {
                                _failedCallback(-3, this);
                            }
                        }
                        break;
                }

                // Runs after every handled state, Aborted included; the catch runs it too when a
                // callback throws, so the request's slot is always freed.
                if (finishCallback != null)
                {
                    finishCallback(this);
                }
            }
            catch (Exception e)
            {
                Debug.LogError(e.StackTrace);
                // A 200 reply the success callback cannot take (not JSON, no "ec") is a failure.
                if (request.State == BestHTTP.HTTPRequestStates.Finished && response.StatusCode == 200 && _failedCallback != null)
                {
                    _failedCallback(-3, this);
                }
                if (finishCallback != null)
                {
                    finishCallback(this);
                }
                return;
            }
        };

        AddDeviceTypeHead();
        _request.AddHeader("Version", Cheats.version);
        _request.DisableCache = true;
        // Both the total timeout and the connect timeout use timeOut in seconds; for example,
        // timeOut 10 gives 10 seconds for each.
        _request.Timeout = TimeSpan.FromSeconds(timeOut);
        _request.ConnectTimeout = TimeSpan.FromSeconds(timeOut);
        _request.Send();

    }
    /// <summary>
    /// This calls AddHeader on _request, so Send must have created the request first.
    /// </summary>
    public void AddDeviceTypeHead()
    {
        this._request.AddHeader("DeviceType", "0");
    }


    /// <summary>
    /// Does nothing if Send has not yet created a request.
    /// </summary>
    public void Abort()
    {
        if (_request != null)
        {
            _request.Abort();
        }
    }
    /// <summary>
    /// Builds the signed text from the non-empty parameters, sorted by key and joined as key=value
    /// pairs with '&amp;', prefixed by PlayfabManager.titleData.seckey, and adds its MD5 hex as the
    /// Signature header. For example, {b:"2", a:"1", c:""} gives "a=1&amp;b=2", so the hashed text
    /// is seckey followed by "a=1&amp;b=2".
    /// </summary>
    public void addSignature()
    {
        string argsString = string.Empty;

        if (_requestParameters != null && _requestParameters.Count > 0)
        {
            List<KeyValuePair<string, string>> kvps = new List<KeyValuePair<string, string>>();
            foreach (var kvp in _requestParameters)
            {
                // Null or empty values are left out of the signed text, although Send still posts
                // them as fields.
                if (string.IsNullOrEmpty(kvp.Value)) continue;
                kvps.Add(kvp);
            }
            // String.CompareTo uses culture-aware comparison, so the key order follows the current
            // culture's rules.
            kvps.Sort((s1, s2) =>
            {
                return s1.Key.CompareTo(s2.Key);
            });

            for (int i = 0; i < kvps.Count; ++i)
            {
                if (i > 0)
                {
                    argsString += "&";
                    argsString += kvps[i].Key;
                    argsString += "=";
                    argsString += kvps[i].Value;
                }
                else
                {
                    argsString += kvps[i].Key;
                    argsString += "=";
                    argsString += kvps[i].Value;
                }
            }
        }
        // If no parameter has a non-empty value, the hashed text is the key string alone.
        string content = PlayfabManager.titleData.seckey + argsString;

        string result = MD5Small(content, Encoding.UTF8);

        _request.AddHeader("Signature", result);
    }
    /// <summary>
    /// Hashes the encoded bytes with MD5 and writes each of the 16 bytes as two lowercase hex
    /// digits, high nibble first, for 32 characters. For example, byte 167 gives
    /// (167&gt;&gt;4)&amp;15 = 10, which is 'a', and 167&amp;15 = 7, which is '7'.
    /// </summary>
    public string MD5Small(string strValue, Encoding encoding)
    {
        string hexDigits = "0123456789abcdef";
        MD5CryptoServiceProvider cryptoServiceProvider = new MD5CryptoServiceProvider();
        byte[] bytes = encoding.GetBytes(strValue);
        byte[] hash = cryptoServiceProvider.ComputeHash(bytes);
        StringBuilder stringBuilder = new StringBuilder();
        for (int index = 0; index < hash.Length; ++index)
        {
            stringBuilder.Append(hexDigits.Substring((int)hash[index] >> 4 & 15, 1) + (object)hexDigits[(int)hash[index] & 15]);
        }
        return stringBuilder.ToString();
    }
}
