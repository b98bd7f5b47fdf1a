/*
 * Queues and throttles JSON HTTP calls made through HttpRequest objects. SendData wraps each call
 * in an HttpRequest. It sends the request at once if onRequestQueue holds fewer than maxRequest,
 * and otherwise appends it to waitQueue. RequestFinishCallback, set as each request's
 * finishCallback, frees the slot and starts the oldest waiting request. Each reply's "ec" field
 * picks the callback: zero calls succ with the decoded "data" payload, other values call fail, and
 * transport error codes go to sysFail. Request ids come from a static counter.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using BestHTTP;

using LitJson;
public class HttpManager : MonoBehaviour
{
    public int maxRequest = 3;
    private List<HttpRequest> onRequestQueue = new List<HttpRequest>();
    private List<HttpRequest> waitQueue = new List<HttpRequest>();
    /// <summary>
    /// Read once at field initialization, so a later change to GAME_SERVER_ROOT does not affect
    /// Send or SendInBackground.
    /// </summary>
    private string _serverRootUrl = CommonConstants.HTTPServerRoot;
    private bool _serverRootUrlInited = false;
    private static HttpManager instance;
    public string CdnBase { get; set; }
    private bool _isDebug = false;
    private static int _uniqueId = 0;
    /// <summary>
    /// Static and copied into each request when it is created, so changing it only affects requests
    /// created afterwards.
    /// </summary>
    public static float timeOut = 15f;
    private static readonly string _crashReportUrl = CommonConstants.ENV_SETTING_INTERNAL_CRASHREPORT_SERVER;

    void Start()
    {
        // Instance is assigned in Start, not Awake, so it stays null until this component's Start
        // has run.
        instance = this;
    }
    private enum ErrorPopViewType
    {
        NoPop,
        FloatPop
    }
    public static HttpManager Instance
    {
        get
        {
            return instance;
        }
    }
    public int Send(string url, string method, Dictionary<string, string> requestParam, Action<JsonData> succ, Action<int> fail = null, Action<int> sysFail = null)
    {
        return SendData(_serverRootUrl + url, method, requestParam, succ, fail, sysFail, false);
    }
    public int SendInBackground(string url, string method, Dictionary<string, string> requestParam, Action<JsonData> succ, Action<int> fail = null, Action<int> sysFail = null)
    {
        return SendData(_serverRootUrl + url, method, requestParam, succ, fail, sysFail, true);
    }
    public bool AbortRequestById(int reqId)
    {
        // Waiting requests were never sent, so they are just dropped; in-flight ones are aborted
        // and then removed. Each loop returns on the first match, which keeps RemoveAt inside the
        // loop harmless. Returns false when the id has already finished or never existed.
        for (int i = 0, imax = waitQueue.Count; i < imax; i++)
        {
            if (waitQueue[i].requestId == reqId)
            {
                waitQueue.RemoveAt(i);
                return true;
            }
        }

        for (int i = 0, imax = onRequestQueue.Count; i < imax; i++)
        {
            if (onRequestQueue[i].requestId == reqId)
            {
                onRequestQueue[i].Abort();
                onRequestQueue.RemoveAt(i);
                return true;
            }
        }

        return false;
    }
    public bool AbortRequests(List<int> requestIds)
    {
        // Ignores whether each id was found and always reports true.
        for (int i = 0, imax = requestIds.Count; i < imax; i++)
        {
            AbortRequestById(requestIds[i]);
        }
        return true;
    }
    private int SendData(string url, string method, Dictionary<string, string> requestParameters, Action<JsonData> succ, Action<int> fail, Action<int> sysFail, bool isBackground)
    {
        Assert.Be(url != null, "the request url can not be null!");
        // Lowercasing first lets "POST" or "Get" pass the check below; a null method throws
        // NullReferenceException here, before the assertion runs.
        method = method.ToLower();
        Assert.Be(method == "post" || method == "get", "unknown request method type :" + method);

        // Pre-increment makes the first id 1, and the id is returned whether the request is sent
        // now or queued.
        _uniqueId++;
        HttpRequest httpRequest = new HttpRequest(url, method, requestParameters, (String json, HttpRequest req, HTTPResponse resp) =>
        {
            if (_isDebug)
            {
                Debug.Log(json);
            }

            // Example: {"ec":0,"data":"..."} decodes data with PlayfabManager.DecodeString, parses
            // the result again and passes it to succ. {"ec":0} calls succ(null), and {"ec":5}
            // calls fail(5). When succ is null, the data is never decoded.
            JsonData jsonData = JsonMapper.ToObject(json);
            int errorCode = (int)jsonData["ec"];
            if (errorCode == 0)
            {
                if (succ != null)
                {
                    if (((IDictionary)jsonData).Contains("data"))
                    {
                        string data = PlayfabManager.DecodeString(jsonData["data"].ToString());
                        succ(JsonMapper.ToObject(data));
                    }
                    else
                    {
                        succ(null);
                    }
                }
            }
            else
            {
                if (fail != null)
                {
                    fail(errorCode);
                }
            }
        }, (int ec, HttpRequest req) =>
        {
            if (sysFail != null)
            {
                sysFail(ec);
            }
        });
        httpRequest.finishCallback = RequestFinishCallback;
        httpRequest.timeOut = timeOut;
        httpRequest.requestId = _uniqueId;
        httpRequest.isBackground = isBackground;
        // Example: with maxRequest 3 and three requests running, a fourth call lands in waitQueue
        // and is sent only after RequestFinishCallback frees a slot.
        if (onRequestQueue.Count < maxRequest)
        {
            onRequestQueue.Add(httpRequest);
            httpRequest.Send();
        }
        else
        {
            waitQueue.Add(httpRequest);
        }
        return _uniqueId;
    }
    private void RequestFinishCallback(HttpRequest request)
    {
        // A request already removed by AbortRequestById or AbortAll may no longer be in the list,
        // hence the Contains check.
        if (onRequestQueue.Contains(request))
        {
            onRequestQueue.Remove(request);
        }

        // Starts at most one waiting request, matching the one slot just freed.
        SendFromWaitQueue();
    }
    private void SendFromWaitQueue()
    {
        if (onRequestQueue.Count >= maxRequest)
        {
            return;
        }
        if (waitQueue.Count == 0)
        {
            return;
        }
        // First in, first out: the oldest waiting request goes next.
        HttpRequest httpRequest = waitQueue[0];
        waitQueue.RemoveAt(0);
        onRequestQueue.Add(httpRequest);
        httpRequest.Send();
    }
    public void AbortAll()
    {
        // Waiting requests are dropped before the in-flight ones are aborted.
        waitQueue.Clear();
        foreach (HttpRequest httpRequest in onRequestQueue)
        {
            httpRequest.Abort();
        }
        onRequestQueue.Clear();
    }
    public string GetCookie(string key)
    {
        string value = string.Empty;
        // Reads BestHTTP's global cookie jar, so the result is shared by all requests. Returns the
        // first cookie with a matching name, or an empty string when none matches.
        List<BestHTTP.Cookies.Cookie> currentCookies = BestHTTP.Cookies.CookieJar.GetAll();
        for (int i = 0; i < currentCookies.Count; i++)
        {
            if (key == currentCookies[i].Name)
            {
                value = currentCookies[i].Value;
                return value;
            }
        }
        return value;
    }
    public void ClearCookie()
    {
        BestHTTP.Cookies.CookieJar.Clear();
    }
    private void PostSuccessCallback(JsonData data)
    {
    }
    private void PostFailedCallback(int errorCode)
    {
    }
    private void GetSuccessCallback(string data)
    {
    }
    private void GetFailedCallback(int errorCode)
    {
    }
    public void SendCrashReport(string token, string version, string report, Action<JsonData> successCallback = null, Action<int> failedCallback = null)
    {
        Dictionary<string, string> requestRaram = new Dictionary<string, string>();
        requestRaram.Add("userToken", token);
        requestRaram.Add("version", version);
        requestRaram.Add("report", report);

        // Posts to the crash server root instead of _serverRootUrl, in background mode. The
        // returned id is discarded, and both server and transport failures reach failedCallback.
        SendData(_crashReportUrl, "post", requestRaram,
            (JsonData data) =>
            {
                PostSuccessCallback(data);
                if (successCallback != null)
                {
                    successCallback(data);
                }
            },
            (int errorCode) =>
            {
                PostFailedCallback(errorCode);
                if (failedCallback != null)
                {
                    failedCallback(errorCode);
                }
            },
            (int errorCode) =>
            {
                PostFailedCallback(errorCode);
                if (failedCallback != null)
                {
                    failedCallback(errorCode);
                }
            },
            true);
    }

    void OnDestroy()
    {
        // The queues are set to null, so any method that touches them after destruction throws
        // NullReferenceException.
        waitQueue.Clear();
        waitQueue = null;
        onRequestQueue.Clear();
        onRequestQueue = null;
    }

}
