/*
 * Unity component that tracks rewarded-video ad state and talks to a channel server about coupons
 * and rewards. Start registers the static instance and initialises the ad SDK; a Prepare method
 * records which kind of video is wanted and sets a one-second delay, after which the static
 * Advance shows the ad. SDK callbacks then update the ready, watching and reward flags, and
 * adsOnClose picks the reward flag from the kind recorded at preparation. Server requests go
 * through HttpManager and are gated on the channel data fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

public class TapDaqManager : MonoBehaviour
{
    private const string CAPPED_ID = "free-credits";
    public const int CAPPED_VIDEO_MAX_STACK = 3;
    public const int CAPPED_VIDEO_PERIOD = 1200;
    private float checkVideoAvailabiltyTimer;
    public bool canGiveCrashReward;
    public bool hasBeenWatchingAdWithoutIntermission;
    public bool hasFailed;
    /// <summary>
    /// Static handle set in Start; null until a component has started.
    /// </summary>
    public static TapDaqManager inst;
    public bool isConfigLoaded;
	private bool isLoadingRewardedVideo;
    public bool isRewardedVideoReady;
    public bool isWatchingAd;
    public bool isWatchingAdCapped;
    public bool isWatchingAdMerchantItem;
    /// <summary>
    /// Static countdown in seconds, shared by all instances; Advance shows the ad when it reaches
    /// zero or below.
    /// </summary>
    public static float prepTime;
    public bool shouldGiveReward;
    public bool shouldGiveRewardCapped;
    public bool shouldGiveRewardMerchantItem;
    public bool wasTheVideoCapped;
    public bool wasTheVideoMerchantItem;

    public bool LookAdvertisementRumorNumBer;
	public bool LookAdvertisementPropNumber;
    

    public bool isChi;   // 是不是从渠道下载过来的
    public EnjoyData enjoy = new EnjoyData();  //渠道返回的信息
    public bool hasGetEnjoyData;   //是否已经拿到了渠道返回的信息


    public bool hasJudgeArea;  //是否已经判断过广告区域
	public bool IsResurrectionVideo;     // the rewarded video being prepared is a resurrection
	public string playerArea = string.Empty;   //玩家区域

    /// <summary>
    /// Filled from server JSON by LitJson, which maps fields by name.
    /// </summary>
    public class EnjoyData
    {
        public int enjoyId;
        public int gid;
        public int isActivate;
        public double unusedCoupons;
        public int sumAward;
    }

    public static void Advance()
    {
        // Must be ticked once per frame by a caller, since nothing in this class, Update included,
        // calls it; a value of 1 set by a Prepare method shows the ad after about one second of
        // frames.
        if (prepTime > 0f)
        {
            prepTime -= Time.deltaTime;
            if (prepTime <= 0f)
            {
				
                // This runs only on the frame the countdown crosses zero, so ShowAds fires once
                // per prepare.
                AdManagerAndriod.ShowAds();
            }
        }
    }

    public bool IsRewardedCappedVideoAvailable()
    {
        // Both availability checks report the same ready flag; capped videos are not counted
        // separately here.
        return this.isRewardedVideoReady;
    }

    public bool IsRewardedVideoAvailable()
    {
        return this.isRewardedVideoReady;
    }

    public bool IsWatchingAnyAd()
    {
        // True while any of the three kinds of video is marked as playing.
        return (((this.isWatchingAd || this.isWatchingAdCapped) || this.isWatchingAdMerchantItem));
    }

    private void OnApplicationPause(bool isPaused)
    {
    }

    /**
	 * 广告SDK初始化失败回调
	 */
	public void adsOnInitFail(string msg)
    {
		Debug.Log("=========== ：adsOnInitFail : " + msg);
    }

	/**
	 * 广告SDK初始化成功回调
	 * @ countryISO 国家码
	 */
	public void adsOnInitSuccess(string countryISO)
    {
		Debug.Log("============== ：adsOnInitSuccess,countryISO:" + countryISO);
        // The country code is kept as the player area and the config is marked loaded only on
        // success; the fail callback only logs.
        this.playerArea = countryISO;
        this.isConfigLoaded = true;
    }

    public void startGetEnjoy()
    {
        StartCoroutine(getEnjoyInfo());
    }

    public IEnumerator getEnjoyInfo()
    {
        // Runs only for channel installs; otherwise the coroutine just yields once. The request
        // completes in the background after the coroutine ends.
        if (this.isChi)
        {
            Dictionary<string, string> dict = new Dictionary<string, string>();

            dict.Add("deviceId", PlayfabManager.deviceID);
            dict.Add("gameId", PlayfabManager.titleData.gameId.ToString());
            
            HttpManager.Instance.SendInBackground(UIURLDefs.GetUserInfo, "post", dict, (json) =>
            {
                enjoy = LitJson.JsonMapper.ToObject<EnjoyData>(json.ToJson());
                // Any positive award is added to silver and shown in a tip, e.g. sumAward 50 adds
                // 50.
                if (enjoy.sumAward > 0)
                {
                    Debug.Log("enjoy.sumAward========da=====" + enjoy.sumAward);
                    Main.instance.UpdateNewSilvers(enjoy.sumAward);
                    UiGame.Instance.TipsPanelText.GetComponent<PublicTips>().ShowText("奖励银两" + enjoy.sumAward.ToString());
                }
            }, (ec) =>
            {
                Debug.LogWarning("when  UIURLDefs.GetUserInfo error code :" + ec);
                // After the first failure callback the request is sent once more; that retry only
                // refreshes the enjoy data and grants no award.
                HttpManager.Instance.SendInBackground(UIURLDefs.GetUserInfo, "post", dict, (json) =>
                {
                    enjoy = LitJson.JsonMapper.ToObject<EnjoyData>(json.ToJson());
                }, (ecs) =>
                {
                    Debug.LogWarning("when  UIURLDefs.GetUserInfo error code :" + ecs);
                }, (ecs) =>
                {
                    Debug.LogWarning("when  UIURLDefs.GetUserInfo error code :" + ecs);
                });
            }, (ec) =>
            {
                Debug.LogWarning("when  UIURLDefs.GetUserInfo error code :" + ec);
            });
        }
        yield return null;
    }

    //播放广告上传方法
    public void adsView()
    {
        // Reports a watched ad to the server together with the channel enjoy id.
        Dictionary<string, string> dict = new Dictionary<string, string>();
        dict.Add("deviceId", PlayfabManager.deviceID);
        dict.Add("gameId", PlayfabManager.titleData.gameId.ToString());
        dict.Add("enjoyId", enjoy.enjoyId.ToString());
        int times = 0;
        HttpManager.Instance.SendInBackground("/ads/view", "post", dict, (json) =>
        {
        }, (ec) =>
        {
            Debug.LogWarning("when  /ads/view error code :" + ec);
        }, (ec) =>
        {
            Debug.LogWarning("when  /ads/view error code :" + ec);
        });
    }

    /**
	 * 广告加载成功回调
	 */
	public void adsOnLoadSuccess()
    {
        // The video can now be offered; this and the fail callback both clear the loading flag.
        this.isRewardedVideoReady = true;
        this.isLoadingRewardedVideo = false;
    }

    /**
	 * 广告加载失败回调
	 * @msg 失败原因
	 */
	public void adsOnLoadFail(string msg)
    {
        this.isRewardedVideoReady = false;
        this.isLoadingRewardedVideo = false;
    }

    /**
	 * 显示成功回调
	 */
	public void adsOnShowSuccess()	
    {
        // Clearing the ready flag on show keeps the same loaded video from being offered twice.
        this.isRewardedVideoReady = false;
    }

    /**
	 * 显示失败回调
	 * 
	 * @ msg 失败原因
	 */
	public void adsOnShowFail(string msg)
    {
		Debug.Log("广告SDK ：adsOnShowFail :" + msg);
        // Every watching and reward flag is dropped so no reward follows a video that never
        // showed, and the screen returns to portrait.
        this.hasFailed = true;
        this.isWatchingAd = false;
        this.isWatchingAdCapped = false;
        this.isWatchingAdMerchantItem = false;
        this.shouldGiveReward = false;
        this.shouldGiveRewardCapped = false;
        this.shouldGiveRewardMerchantItem = false;
        this.isRewardedVideoReady = false;
        Screen.orientation = ScreenOrientation.Portrait;
    }

	/**
	 * 用户点击了 下载
	 * 
	 */
	public void adsOnUserClick()
    {
		Debug.Log("=============== ：adsOnUserClick");
    }

    /**
	 * 广告区域 Type =ADS  被关闭会调用
	 * 
	 * @ Type  1 表示用户、主动点击区域被关闭；
	 * 		   2 表示完成观看，区域被关闭，发放奖励
	 * 		   0 表示失败了，因为其他因素导致区域被关闭，没有发放奖励
	 */
	public void adsOnClose(string state)
    {
		Debug.Log("============= ：adsOnClose " + state);
        // Watching flags are cleared for every state, including 1, which changes nothing else.
        this.isWatchingAd = false;
        this.isWatchingAdCapped = false;
        this.isWatchingAdMerchantItem = false;
        // Convert.ToInt32 throws on non-numeric text and yields 0 for a null string, which takes
        // the failure branch.
        int num = Convert.ToInt32(state);
        if (num == 2)
        {
            // The kind recorded by the Prepare method picks exactly one reward flag: capped first,
            // then merchant item, else the plain reward.
            if (this.wasTheVideoCapped)
            {
                this.shouldGiveRewardCapped = true;
                this.shouldGiveReward = false;
                this.shouldGiveRewardMerchantItem = false;
                Debug.Log("revieve time   add  once!");

                // Only capped and merchant rewards are reported to the server, and only when the
                // channel data shows an active user with a positive enjoy id.
                if (hasGetEnjoyData && isChi && enjoy.enjoyId > 0 && enjoy.isActivate == 1)
                {
                    adsView();
                }
            }
            else if (this.wasTheVideoMerchantItem)
            {
                this.shouldGiveRewardMerchantItem = true;
                this.shouldGiveRewardCapped = false;
                this.shouldGiveReward = false;
                Debug.Log("merchant add once!");

                if (hasGetEnjoyData && isChi && enjoy.enjoyId > 0 && enjoy.isActivate == 1)
                {
                    adsView();
                }
            }
            else
            {
                this.shouldGiveReward = true;
                this.shouldGiveRewardCapped = false;
                this.shouldGiveRewardMerchantItem = false;
            }
            Screen.orientation = ScreenOrientation.Portrait;
        }
        else if (num == 0)
        {
            this.hasFailed = true;
            this.shouldGiveReward = false;
            this.shouldGiveRewardCapped = false;
            this.shouldGiveRewardMerchantItem = false;
            Screen.orientation = ScreenOrientation.Portrait;
            // A failed close also drops the ready flag, so the video counts as unavailable until
            // the next load success.
            this.isRewardedVideoReady = false;
        }
    }

    public void PrepareToShowRewardedVideo()
    {
        // Unused assets are unloaded and a garbage collection is forced before playback begins.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
        this.isWatchingAd = true;
        this.wasTheVideoCapped = false;
        this.wasTheVideoMerchantItem = false;
        this.hasBeenWatchingAdWithoutIntermission = true;
        prepTime = 1f;
    }

    private void Start()
    {
        this.checkVideoAvailabiltyTimer = 0f;
        // Registers this component as the shared instance that CanWatchVideoForFreeCredits checks.
        inst = this;
        this.isLoadingRewardedVideo = false;
        this.isWatchingAd = false;
        this.isWatchingAdCapped = false;
        this.isWatchingAdMerchantItem = false;
        this.shouldGiveReward = false;
        this.shouldGiveRewardCapped = false;
        this.shouldGiveRewardMerchantItem = false;
        this.isConfigLoaded = false;

        // Flags are reset before the SDK is initialised, so this reset cannot overwrite flags set
        // by an early callback.
        AdManagerAndriod.InitSDK();
    }

	private void Update()
    {

    }

    public bool CanWatchVideoForFreeCredits()
    {
        // Goes through the static instance, so it returns false before any TapDaqManager has
        // started.
        return ((inst != null) && inst.IsRewardedCappedVideoAvailable());
    }

    public void PrepareToShowRewardedVideoMerchantItem()
    {
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
        this.wasTheVideoCapped = false;
        // Marks the video as a merchant item so adsOnClose raises shouldGiveRewardMerchantItem.
        this.wasTheVideoMerchantItem = true;
        this.isWatchingAdMerchantItem = true;
        this.hasBeenWatchingAdWithoutIntermission = true;
        prepTime = 1f;
        Debug.Log("你点击了看广告增加道具的方法");
    }

    public void PrepareToShowRewardedVideoCapped()
    {
        prepTime = 1f;
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
        // Marks the video as capped so adsOnClose raises shouldGiveRewardCapped.
        this.wasTheVideoCapped = true;
        this.wasTheVideoMerchantItem = false;
        this.isWatchingAdCapped = true;
        this.hasBeenWatchingAdWithoutIntermission = true;
    }

    /// <summary>
    /// 调用调用游戏获取版本的方法
    /// </summary>
    /// <param name="version"></param>
    public void getGameVerion(string version)
    {
        // The argument is a JSON string; its version field is copied into Cheats and the flag
        // records that a version has arrived.
        PlayfabManager.GameVersion json = JsonConvert.DeserializeObject<PlayfabManager.GameVersion>(version);
        Cheats.version = json.version;
        Cheats.isGetVersion = true;
    }

    public void buyGameItemUseCoupons(int itemId, int price)
    {
        // A coupon purchase needs the full channel condition; otherwise NumSilve is set to 3 and
        // no request is sent.
        if (hasGetEnjoyData && isChi && enjoy.enjoyId > 0 && enjoy.isActivate == 1)
        {
            Dictionary<string, string> dict = new Dictionary<string, string>();

            dict.Add("deviceId", PlayfabManager.deviceID);
            dict.Add("gameId", PlayfabManager.titleData.gameId.ToString());
            dict.Add("enjoyId", enjoy.enjoyId.ToString());
            dict.Add("itemId", itemId.ToString());
           
            HttpManager.Instance.SendInBackground(UIURLDefs.BuyGameItem, "post", dict, (json) =>
            {
                // The server's unusedCoupons becomes the new balance, shown with two decimals
                // (12.5 as 12.50), and the item price is passed to UiGame to apply.
                enjoy.unusedCoupons = double.Parse(json["unusedCoupons"].ToJson());
                ShopPanel.Instance.CouText.text = "畅享券:" + enjoy.unusedCoupons.ToString("f2");
                UiGame.Instance.player.Quan = enjoy.unusedCoupons;
                ShopPanel.Instance.Quan = enjoy.unusedCoupons;
                Debug.Log(price);
                UiGame.Instance.CanUpdateSilve = price;
                UiGame.Instance.CanUpdate = true;
                PlayfabManager.shouldSave = true;
            }, (ec) =>
            {
                // The two failure callbacks leave different codes in NumSilve, 1 and 2.
                UiGame.Instance.NumSilve = 1;
            }, (ec) =>
            {
                Debug.LogWarning("when  UIURLDefs.BuyGameItem error code :" + ec);
                UiGame.Instance.NumSilve = 2;
            });
        }
        else
        {
            UiGame.Instance.NumSilve = 3;
            return;
        }
    }

    /// <summary>
    /// 转盘抽全赠券接口
    /// </summary>
    public void RandomCoupons()
    {
        if (hasGetEnjoyData && isChi && enjoy.enjoyId > 0 && enjoy.isActivate == 1)
        {
            Dictionary<string, string> dict = new Dictionary<string, string>();
            dict.Add("deviceId", PlayfabManager.deviceID);
            dict.Add("gameId", PlayfabManager.titleData.gameId.ToString());
            dict.Add("enjoyId", enjoy.enjoyId.ToString());
    
            HttpManager.Instance.SendInBackground(UIURLDefs.RandomCoupons, "post", dict, (json) =>
            {
                if (json != null)
                {
                    // A positive get_coupons value is added to the balance, e.g. 1.50 plus 0.25
                    // gives 1.75; zero, a negative value or a null response goes to Pro.
                    double date = double.Parse(json["get_coupons"].ToJson());
                    if (date > 0)
                    {
                        enjoy.unusedCoupons = enjoy.unusedCoupons + date;
                        ShopPanel.Instance.Quan = enjoy.unusedCoupons;
                        ShopPanel.Instance.CouText.text = "畅享券:" + enjoy.unusedCoupons.ToString("f2");
                        UiGame.Instance.player.Quan = enjoy.unusedCoupons;
                        UiGame.Instance.ImageText.GetComponent<ColseTips>().text.text = "得到畅享券" + date.ToString("f2");
                        UiGame.Instance.ImageText.SetActive(true);
                        PlayfabManager.shouldSave = true;
                        Debug.LogWarning("==========get_coupons===========" + date);
                    }
                    else { UiGame.Instance.Pro(); }
                }
                else { UiGame.Instance.Pro(); }
            }, (ec) =>
            {
                Debug.LogWarning("when  UIURLDefs.RandomCoupons error code :" + ec);
                UiGame.Instance.Pro();
            }, (ec) =>
            {
                Debug.LogWarning("when  UIURLDefs.RandomCoupons error code :" + ec);
                UiGame.Instance.Pro();
            });
        }
    }

    /// <summary>
    /// 游戏每日进入的游戏的接口
    /// </summary>
    /// <param name="Times"></param>
    public void updateEveryDayTask (string  Times)
    {
        // This returns early when the full channel condition holds, the reverse of the coupon
        // methods, so the daily request is sent only when some part of the condition is false.
        if (hasGetEnjoyData && isChi && enjoy.enjoyId > 0 && enjoy.isActivate == 1)
        {
            return;
        }

        Dictionary<string, string> dict = new Dictionary<string, string>();
        dict.Add("deviceId", PlayfabManager.deviceID);
        dict.Add("gameId", PlayfabManager.titleData.gameId.ToString());

        // The caller's time string is passed on unchanged.
        dict.Add("time", Times);

        HttpManager.Instance.SendInBackground(UIURLDefs.updateEveryDayTask, "post", dict, (json) =>
        {
            Debug.Log("PlayfabManager.titleData.gameId.ToString()==============" + PlayfabManager.titleData.gameId.ToString());
        }, (ec) =>
        {
            Debug.LogWarning("when  UIURLDefs.updateEveryDayTask error code :" + ec);
        }, (ec) =>
        {
            Debug.LogWarning("when  UIURLDefs.updateEveryDayTask error code :" + ec);
        });
    }

}
