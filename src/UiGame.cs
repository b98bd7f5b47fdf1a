/*
 * Drives the game's Unity UI layer around the Main and Futile components on obj. Awake loads the
 * sensitive-word list, restores the saved player or starts a fresh one with a name prompt, and
 * starts the PlayFab login coroutine. Update polls shared state (Rule2, the TapDaqManager reward
 * flags, ProgressbarPanel, losange_menu) and locks or unlocks sliding and clicking through
 * Main.instance. OnClick dispatches on the clicked GameObject's name. ShowMenuButtons and
 * Resurrection rebuild the scroll-view menus from the prefads/Button prefab, so the names given
 * there are what OnClick sees.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
public class UiGame : MonoBehaviour
{
    public float PropTime = 20;
    public bool PropTrue = true;
    public GameObject obj;
    public GameObject Ima;
    /// <summary>
    /// Assigned in Awake; Instances returns the same value.
    /// </summary>
    public static UiGame Instance;
    public static TapDaqManager tap;
    public bool NoTouch;
    public GameObject PanelReceive;
    public bool isUpgradeState = true;
    public bool nightAttackRequested;
    private readonly int width;
    private readonly int height;
    public static MonoBehaviour coroutineObject;
    public Player player;
    public float ZoomWidth;
    public float ZoomHeight;
    public float TagScaleWidth;
    public float TagScaleHeight;
    public InputField inputName;
    public GameObject propIma;
    public Text propText;
    public GameObject Tipsname;
    public string[] SentiWords;
    /// <summary>
    /// Item code chosen by Pro and passed to Main.instance.Prop when ReceiveBtn is clicked; it
    /// stays 0 until Pro first runs.
    /// </summary>
    int Number;   
    public GameObject rangking;
    public GameObject set;
    public GameObject shop;
    public GameObject losange_menu;
    public GameObject Resurrections;
    public ScrollRect Parents1;
    public ScrollRect Parents2;
    public GameObject UpdatePanel;
    public GameObject PropPanel;
    public GameObject GameInstructions;
    public GameObject GameInstructions1;
    public GameObject TipsPanelText;
    public bool CanUpdate = false;
    /// <summary>
    /// Only Awake adds to this, once, by Time.deltaTime; Update compares it with
    /// PlayfabManager.titleData.rCoupTime to choose between Main.instance.Quan and Pro.
    /// </summary>
    public float TimeNumber = 0;
    public int CanUpdateSilve;
    public int NumSilve;  
    public GameObject ProgressbarPanel;
    public GameObject ImageText;
    public float time;
    private int slideState;
    public int restoreClickOnMenuClose;
    public void TextJin( )
    {
        text.SetActive( true );
        // Invoke looks the method up by name, so renaming CloseTextJin stops the text from hiding
        // after 4 seconds.
        Invoke("CloseTextJin", 4f);
    }
    public void CloseTextJin()
    {
        text.SetActive( false );       
    }
    public GameObject text;
    public GameObject PropNumberTips;
    public void ClosePropNumberTips()
    {
        PropNumberTips.SetActive( false );
    }
    public void ShowPropNumberTips( )
    {
        PropNumberTips.SetActive( true);
        // Hidden again by name after 2 seconds; calling this again before then schedules a second
        // hide.
        Invoke ("ClosePropNumberTips", 2f);  
    }
    public static UiGame Instances
    {
        get
        {
            return Instance;
        }
    }
    //这个方法是用于从配置文件中获取敏感词的!
    public void LoadTXT()
    {
        TextAsset textAsset = Resources.Load("prefads/sensitive") as TextAsset;
        // Splits on the Chinese enumeration comma, and repeated or trailing separators produce
        // empty entries, which OnValueChanged skips. A missing resource leaves textAsset null and
        // throws here.
        SentiWords = textAsset.text.Split('、');	
    }
    private void Awake()
    {
        PropTrue = false;
        TimeNumber += Time.deltaTime;
        LoadTXT();  //加载本地表
        // A forced update disables Main and Futile, but if a saved player loads further down, this
        // method enables both again.
        if (PlayfabManager.forceUpdate)
        {
            UpdatePanel.SetActive(true);
            this.obj.GetComponent<Main>().enabled = false;
            this.obj.GetComponent<Futile>().enabled = false;
        }
        Instance = this;
        coroutineObject = this;
        StartCoroutine(InitPlayfab());
        // A null result is treated as a first launch: the name prompt is shown and a default
        // Player is created.
        this.player = FileUtils.loadPlayer();
        if (this.player != null)
        {
            this.obj.GetComponent<Main>().enabled = true;
            this.obj.GetComponent<Futile>().enabled = true;
            this.Ima.SetActive(false);
            this.obj.SetActive(true);
            this.obj.transform.SetSiblingIndex(1);
            // Mode and isUpgradeState are kept opposite, here and in the Biao and Sheng branches
            // of OnClick.
            if (this.player.Mode)
            {
                isUpgradeState = false;
            }
            else
            {
                isUpgradeState = true;
            }
        }
        if (this.player == null)
        {
            this.Tipsname.SetActive(true);
            this.player = new Player();
        }
        // OkBtn and CancelBtn both increment number, so any value above 0 means the name prompt
        // was already answered.
        if (this.player.number > 0)
        {
            Tipsname.SetActive(false);
        }
        Cheats.version = Application.version;
        Cheats.isGetVersion = true;
        PlayfabManager.deviceID = PlayfabManager.GetDeviceId();  
    }
    void Start()
    {
    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Home)) //如果点击了返回（安卓系统自带）或者点击了ESC（键盘），则会看到退出程序
        {
            Main.instance.OnApplicationQuit();//退出游戏
        }
        // Rule2 is a one-shot request: it locks input and shows the second instructions panel,
        // then clears itself, so this runs once each time it is set.
        if (Rule2)
        {
            Main.instance.NotCanSlide();
            Main.instance.NotCanOnClick();
            Debug.Log("================");
            GameInstructions1.SetActive(true);
            Rule2 = false;
        }
        time += Time.deltaTime;
        // 玩家如果广告看完了，会给玩家发放一个随机道具，并弹出其对话框，如果玩家不按接受这个道具，是不会得到这个道具滴
        if (TapDaqManager.inst != null)
        {
            // shouldGiveRewardMerchantItem is cleared only inside this branch, so while
            // shouldGiveRewardCapped is true a pending reward stays pending and is handled once
            // the cap lifts.
            if (!TapDaqManager.inst.shouldGiveRewardCapped)
            {
                if (TapDaqManager.inst.shouldGiveRewardMerchantItem)
                {
                    // Example: if rCoupTime is 0, TimeNumber (never below 0) always reaches it, so
                    // Main.instance.Quan runs instead of Pro.
                    if (TimeNumber >= PlayfabManager.titleData.rCoupTime)
                    {
                        Main.instance.Quan();
                    }
                    else
                    {
                        Pro();
                    }
                    TapDaqManager.inst.shouldGiveRewardMerchantItem = false;
                }
            }
        }
        // Resets the reference resolution to the current screen size every frame, so resizes and
        // rotations are followed.
        transform.GetComponent<CanvasScaler>().referenceResolution = new Vector2(Screen.width, Screen.height);
        // slideState is a one-way state machine. In state 0 it waits for the progress panel to show
        // and locks sliding. In state 1 it waits until ProgressbarPanel compares equal to null, which
        // for a Unity object also covers a destroyed object, and then re-enables sliding. In state
        // 2 it does nothing.
        if (slideState == 0)
        {
            if (ProgressbarPanel.activeSelf)
            {
                // If obj is null, the state does not advance and the check repeats next frame.
                if (this.obj != null)
                {
                    Main.instance.NotCanOnClick();
                    Main.instance.NotCanSlide();
                    slideState++;
                }
            }
        }
        else if (slideState == 1)
        {
            if (ProgressbarPanel == null)
            {
                if (this.obj != null)
                {
                    Main.instance.CanOnClick();
                    Main.instance.CanSlide();
                    Main.instance.Te = true;
                    slideState++;
                }
            }

        }
        // restoreClickOnMenuClose == 1 marks that clicks must be restored once the level menu
        // closes. It is reset so the restore happens once.
        if (restoreClickOnMenuClose == 1)
        {
            if (!losange_menu.activeSelf)
            {
                Main.instance.CanOnClick();
                restoreClickOnMenuClose = 0;
            }
        }
    }
    /// <summary>
    /// 看广告获得一个随机道具
    /// </summary>
    public void Pro()
    {
        // Random.Range with int arguments excludes the maximum, so recordProp is 1 to 4. Number
        // does not equal recordProp in every case: 1 gives 4, 2 gives 2, 3 gives 3 and 4 gives 1.
        Main.instance.recordProp = UnityEngine.Random.Range(1, 5);
        PanelReceive.SetActive(true);
        if (Main.instance.recordProp == 1)
        {
            this.propIma.GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("Shop/Rumor"); ;
            this.propText.text = "恭喜获得1个谎言道具";
            this.Number = 4;
        }
        else if (Main.instance.recordProp == 2)
        {
            this.propIma.GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("Shop/Reinforcements"); ;
            this.propText.text = "恭喜获得1个援兵道具";
            this.Number = 2;
        }
        else if (Main.instance.recordProp == 3)
        {
            this.propIma.GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("Shop/Nightattack"); ;
            this.propText.text = "恭喜获得1个夜袭道具";
            this.Number = 3;
        }
        else if (Main.instance.recordProp == 4)
        {
            this.propIma.GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("Shop/Baggage"); ;
            this.propText.text = "恭喜获得1个辎重道具";
            this.Number = 1;
        }
    }
    public void OnClick(GameObject btn)
    {
        // Dispatches on the GameObject name, so renaming a button in the scene, in ShowMenuButtons
        // or in Resurrection changes which branch runs, if any. Biao starts the game with Mode
        // false; Sheng starts it with Mode true.
        if (btn.gameObject.name == "Biao")
        {
            this.obj.GetComponent<Main>().enabled = true;
            this.obj.GetComponent<Futile>().enabled = true;
            this.obj.SetActive(true);
            this.Ima.SetActive(false);
            this.player.Mode = false;
            isUpgradeState = true;
        }
        else if (btn.gameObject.name == "InstructionsBackBtn")
        {
            GameInstructions1.SetActive(false); 
            GameInstructions.SetActive(false);
            Main.instance.CanSlide();
            Main.instance.CanOnClick();
        }
        else if (btn.gameObject.name == "Sheng")
        {
            this.obj.GetComponent<Main>().enabled = true;
            this.obj.GetComponent<Futile>().enabled = true;
            this.obj.SetActive(true);
            this.Ima.SetActive(false);
            this.player.Mode = true;
            isUpgradeState = false;
        }
        else if (btn.gameObject.name == "11")
        {
            this.nightAttackRequested = true;
        }
        else if (btn.gameObject.name == "ReceiveBtn")
        {
            ///物品奖励
            Main.instance.Prop(this.Number);
            PanelReceive.SetActive(false);
        }
        ///"losange_menu":左侧关卡界面的确认按钮，后面加一个画布（透明）确保点不到其他地方，这样点到规定的地方才算确认！！！
        else if (btn.gameObject.name == "losange_menu" || btn.gameObject.name == "Canvas")
        {
            Main.instance.CanSlide();
            Main.instance.CanOnClick();
            this.losange_menu.SetActive(false);
            // Clears the left menu's buttons; Destroy is deferred, so they disappear at the end of
            // this frame.
            Parents1Children();
        }
        else if (btn.gameObject.name == "CloseBtn")
        {
            Resurrections.SetActive(false);
            // Closing the revive panel restores clicks but not sliding.
            Main.instance.CanOnClick();
        }
        else if (btn.gameObject.name == "OkBtn")
        {
            string input = inputName.text;
            // A valid name sets Rule, closes the prompt, stores the name and raises number;
            // otherwise the prompt stays open for another try.
            if (OnValueChanged(input))
            {
                Rule = true;
                Tipsname.SetActive(false);
                this.player.NameText = input;
                this.player.number += 1;
            }
            else
            {
                Tipsname.SetActive(true);
            }
        }
        else if (btn.gameObject.name == "CancelBtn")
        {
            // Skipping still increments number, the same counter Awake checks to hide the prompt.
            Rule = true;
            Tipsname.SetActive(false);
            this.player.number += 1;
        }
    }
    //敏感词检测
    public bool OnValueChanged(string t)
    {
        //从本地敏感词列表匹配相关
        foreach (var item in SentiWords)
        {
            // Contains with an empty string is true for every input, so the empty-entry check
            // keeps blank list entries from rejecting every name. Example: with the words "ab" and
            // "", "xaby" fails and "xy" passes this loop.
            if (t.Contains(item) && !item.Equals(string.Empty))
            {
                return false;
            }
        }
        //想要组成的名字不能太长，如果长度多超出14个字符，则提示让用户重新输入，这里有一个检测长度的函数！！！
        if (getStringLength(t) >= 14)
        {
            return false;
        }

        return true;
    }
    /// <summary>
    /// 判断文本是否超过规定长度(中文算两个字符)
    /// </summary>
    public int getStringLength(string str)
    {
        // An empty string returns 0 early; a null string throws on Equals.
        if (str.Equals(string.Empty))
            return 0;
        int strlen = 0;
        // ASCIIEncoding replaces characters outside 0–127 with '?' (byte 63), which is how the
        // loop spots them, so a literal '?' typed by the user also counts as 2. Example: "ab中"
        // gives bytes 97, 98, 63 and a length of 1 + 1 + 2 = 4.
        ASCIIEncoding strData = new ASCIIEncoding();
        //将字符串转换为ASCII编码的字节数字
        byte[] strBytes = strData.GetBytes(str);
        for (int i = 0; i <= strBytes.Length - 1; i++)
        {
            //判断是否为中文字符 
            if (strBytes[i] == 63) //是中文则多算一个字符
            {
                strlen++;
            }
            strlen++;//中文或者英文都会加1
        }      

        return strlen;
    }

    //<summary>
    //实例化血瓶，起防御作用滴
    //<summary>
    public void ClickAddBloodDefenses()
    {
        // Creates one prefads/Image instance per positive code in
        // GenericProgressData.Instance.listCode, at this object's position; each call adds more
        // without removing earlier ones.
        foreach (int code in GenericProgressData.Instance.listCode)
        {
            if (code > 0)
            {
                GameObject prefabs = Resources.Load("prefads/Image") as GameObject;
                GameObject go = GameObject.Instantiate(prefabs, this.transform.position, this.transform.rotation);
                // Setting transform.parent keeps the world position and rotation taken from this
                // transform.
                go.transform.parent = this.transform;
            }
        }
    }
    /// <summary>
    /// 观看视频；视频不可用时弹出加载面板，7秒后销毁
    /// </summary>
    public void ShowAdvertisementTipsPanel()
    {

        // When no free video is available, input is locked and NoTouch is set, then both are
        // undone before the method returns, so input stays enabled while the loading panel is
        // shown.
        if (!TapDaqManager.inst.CanWatchVideoForFreeCredits())
        {
            Main.instance.NotCanSlide();
            Main.instance.NotCanOnClick();
            NoTouch = true;
            GameObject prefab = Resources.Load("prefads/PanelAdloading") as GameObject;
            GameObject panel = GameObject.Instantiate(prefab);
            // SetParent with false keeps local values; the next three lines then pin the panel to
            // this object's origin at unit scale.
            panel.transform.SetParent(this.transform, false);
            panel.transform.localPosition = Vector3.zero;
            panel.transform.localScale = Vector3.one;
            panel.transform.localRotation = Quaternion.identity;
            Destroy(panel, 7f);//7秒后销毁
            Main.instance.CanSlide();
            Main.instance.CanOnClick();
            NoTouch = false;
        }
        else
        {
            Main.instance.CanSlide();
            Main.instance.CanOnClick();
            // Update later reacts to TapDaqManager.inst.shouldGiveRewardMerchantItem.
            TapDaqManager.inst.PrepareToShowRewardedVideoMerchantItem();
        }
    }
    public void ShowAdvertisementRumor()
    {
    }
    //商店按钮控制开关
    public void ShowShop() //展示商店
    {
        shop.SetActive(true);
    }
    public IEnumerator InitPlayfab()
    {
        // Login starts only when no session exists, with an empty callback; yield return null then
        // ends the coroutine one frame later.
        if (!PlayfabManager.HaveLoggedIn())
        {
            PlayfabManager.Login(delegate { 
            }, true);  //如果之前没有玩滴，开始游戏那么就向服务器发送自己玩家的信息
        }
        yield return null;
    }
    /// <summary>
    /// Rule is set by OkBtn and CancelBtn; Rule2 is polled and cleared by Update.
    /// </summary>
    public bool Rule = false;
    public bool Rule2 = false;
    public void ShowLoad()
    {
        ShowProgressbar();
    }
    /// <summary>
    /// 返回功能設置
    /// </summary>
    public void SetPanel()
    {
        set.SetActive(true);
    }
    /// <summary>
    /// 返回排行榜
    /// </summary>
    public void PanelRanking()
    {
        
        rangking.SetActive(true);
    }
    /// <summary>
    /// 播放加载仿真图。1到100%仿真图
    /// </summary>
    public void ShowProgressbar()
    {
        // Activating this panel moves Update's slideState from 0 to 1, which locks sliding and
        // clicking.
        this.ProgressbarPanel.SetActive(true);
    }
    /// <summary>
    /// 菜单左侧销毁按钮
    /// </summary>
	public  void Parents1Children()
	{
		// GetComponentsInChildren skips inactive buttons by default, and Destroy runs at the end
		// of the frame, so these buttons remain for the rest of it.
		UnityEngine.UI.Button[] buttons =this.Parents1.content.GetComponentsInChildren<Button>();
		if(buttons.Length>0)
		{
			for(int i=0;i<buttons.Length;i++)
			{
				Destroy(buttons[i].gameObject);
			}
		}
	}
    /// <summary>
    /// 菜单中心销毁按钮
    /// </summary>
    public void Parents2Children()
    {
        Button[] buttons = this.Parents2.content.GetComponentsInChildren<Button>();
        if (buttons.Length > 0)
        {
            for (int i = 0; i < buttons.Length; i++)
            {
                Destroy(buttons[i].gameObject);
            }
        }
    }
    /// <summary>
    /// 菜单显示的按钮
    /// </summary>
    public void ShowMenuButtons()
    {
        // DetachChildren unparents every child of content, so the VerticalLayoutGroup lookups
        // below can only find a layout group on content itself.
        this.Parents1.content.DetachChildren();

        this.Parents1.content.GetComponent<RectTransform>().anchoredPosition = new Vector2 (0, 0);

// When Futile.displayScale is above 3, padding and spacing are 80 and labels are 70 points;
// otherwise padding and spacing are 20 and labels keep the prefab's font size.
if (Futile.displayScale > 3) {
 
    this.Parents1.content.GetComponentInChildren <VerticalLayoutGroup> ().padding.top = 80;
    this.Parents1.content.GetComponentInChildren <VerticalLayoutGroup> ().spacing = 80;

}else {
            this.Parents1.content.GetComponentInChildren<VerticalLayoutGroup>().padding.top = 20;
            this.Parents1.content.GetComponentInChildren<VerticalLayoutGroup>().spacing = 20;
}

        var names1 = new string[]
            {
                "挑战模式","升级模式","退出游戏","新手引导"
            };
        var names2 = new string[]
            {
                "升级模式","挑战模式","退出游戏","新手引导"
            };
        string[] names;
        // Mode true lists challenge mode first, otherwise upgrade mode comes first; the arrays are
        // rebuilt on every call.
        if (this.player.Mode)
        {
            names = names1;
        }
        else
        {
            names = names2;
        }
        for (int i = 0; i < names.Length; i++)
        {
            GameObject prefabs = Resources.Load("prefads/Button") as GameObject;
            GameObject button = GameObject.Instantiate(prefabs);
            button.name = names[i];
            button.transform.parent = this.Parents1.content;
            button.transform.localPosition = Vector3.zero;
            button.transform.localRotation = Quaternion.identity;
            button.transform.localScale = Vector3.one;
            // Both branches overwrite names[1] with the restart label after button 0 is named.
            // Button 1 then gets the restart text as both its GameObject name and its label, so
            // OnClick sees that name rather than a mode name.
            if (player.Mode) {
                names [1] = "重新开始";
            }else {
                names [1] = "重新开始";
            }
            if (Futile.displayScale > 3)
            {
                button.GetComponentInChildren<Text>().fontSize = 70;
            }
            button.GetComponentInChildren<Text>().text = names[i];
        }

    }

    /// <summary>
    /// 游戏结束动画，是否选择复活
    /// </summary>
    public void Resurrection()   
    {
        // Rebuilds the centre menu: three buttons with revive in the middle when Mode is true, two
        // mode buttons otherwise.
        var names1 = new string[]{};
        var names2 = new string[] { };

        if (this.player.Mode)
        {
            if (Futile.displayScale > 3)
            {
                this.Parents2.content.GetComponentInChildren <VerticalLayoutGroup> ().padding.top = 100;
                this.Parents2.content.GetComponentInChildren <VerticalLayoutGroup> ().spacing = 100;
                names1 = new string[]
                { 
                    "升级模式", "复活", "挑战模式"
                };
                names2 = new string[]
                {
                    "挑战模式", "复活", "升级模式"
                };
            }else {
                // Only padding.top is set in this case; spacing keeps whatever value the layout
                // group already had.
                this.Parents2.content.GetComponentInChildren<VerticalLayoutGroup>().padding.top = 40;
                names1 = new string[]
                { 
                    "升级模式", "复活", "挑战模式"
                };
                names2 = new string[]
                {
                    "挑战模式", "复活", "升级模式"
                };
            }
        } else {
            if (Futile.displayScale > 3) {
                this.Parents2.content.GetComponentInChildren <VerticalLayoutGroup> ().padding.top = 160;
                this.Parents2.content.GetComponentInChildren <VerticalLayoutGroup> ().spacing = 160;
                names1 = new string[]
                { 
                    "升级模式","挑战模式"
                };
                names2 = new string[]
                {
                    "挑战模式","升级模式"
                };
            }else {
                this.Parents2.content.GetComponentInChildren <VerticalLayoutGroup> ().spacing = 70;
                this.Parents2.content.GetComponentInChildren<VerticalLayoutGroup>().padding.top = 90;
                names1 = new string[]
                { 
                    "升级模式","挑战模式"
                };
                names2 = new string[]
                {
                    "挑战模式","升级模式"
                };
            }
        }
        // Old buttons are destroyed at the end of the frame, so they sit beside the new ones until
        // then.
        Parents2Children();
        string[] names;
        if (this.player.Mode)
        {
            names = names1;
        }
        else
        {
            names = names2;
        }
        for (int i = 0; i < names.Length; i++)
        {
            GameObject prefabs = Resources.Load("prefads/Button") as GameObject;
            UnityEngine.GameObject button = GameObject.Instantiate(prefabs);
            button.name = names[i];
            button.transform.parent = this.Parents2.content;
            button.transform.localPosition = Vector3.zero;
            button.transform.localRotation = Quaternion.identity;
            button.transform.localScale = Vector3.one;
            // names[0] is overwritten after button 0 gets its GameObject name but before its label
            // is set. The first button keeps its original mode name for OnClick while displaying
            // the restart text; later buttons are unaffected.
            if (player.Mode) {
                names [0] = "重新开始";
            }else {
                names [0] = "重新开始";
            }
            if (Futile.displayScale > 3)
            {
                button.GetComponentInChildren<Text>().fontSize = 70;
            }
            button.GetComponentInChildren<Text>().text = names[i];
        }
    }
}
