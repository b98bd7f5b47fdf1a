/*
 * Singleton AdManager that provides no ads. It never reports a rewarded video and never catches
 * touches, showing a video only logs and returns false, and Init just sets a static flag once.
 */
using System.Collections.Generic;

public class MyAdsManager : AdManager
{
    private static bool _inited = false;
    private readonly static MyAdsManager instance = new MyAdsManager();
    private List<AdManager> _adManagers = new List<AdManager>();

    public static MyAdsManager Instance { get { return instance; } }

    private MyAdsManager() { }

    public bool CatchesTouches()
    {
        return false;
    }

    public bool IsRewardedVideoAvailable()
    {
        return false;
    }
    public bool ShowRewardedVideo()
    {
        UnityEngine.Debug.Log("MyAdsManager ShowRewardedVideo False");

        return false;
    }

    public void Init()
    {
        if (!_inited)
        {
            _inited = true;
        }
    }
}
