/*
 * Runs the main game screen. It builds the board, its background and the row of interface buttons,
 * and turns keyboard arrows and touch drags into grid swipes. It also shows the animated
 * diamond-shaped popups (the "losange") used for menus and day/night announcements, refreshes the
 * prop and currency labels, and schedules saves. Start must run before anything else, because it
 * creates _grid, _gridBg, _infoStack, lightSourceShadow and _interfaceButtons, which almost every
 * other method reads without a null check. Popup state is shared through _losangePopup,
 * _losangePopupOverlay and their tween fields. A non-null tween means an animation is in flight,
 * and input is blocked until it finishes. Prop use is gated by CanOnClick and, outside Mode, by a
 * per-game count held in the player's PropNumber.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Also implements the single-touch interface, so touches arrive through the HandleSingleTouch*
/// methods once Start has called EnableSingleTouch.
/// </summary>
public class PageGame : Page, FSingleTouchableInterface
{ 
	/// <summary>
	/// Smallest drag distance, in screen points along the dominant axis, that counts as a swipe in
	/// HandleSingleTouchMoved.
	/// </summary>
	protected static float MIN_SWIPE_DIST = 20.0f;
	
	/// <summary>
	/// Each channel is a byte value divided by 255, so 0x56 gives about 0.337 on every channel.
	/// </summary>
	public static Color BG_DAY_COLOR = new Color(0x56/255f, 0x56/255f, 0x55/255f);
	public static Color BG_NIGHT_COLOR = new Color(0x0A/255f, 0x0A/255f, 0x0A/255f);
	
	/// <summary>
	/// Tints for interface buttons that are off or on, with separate day and night variants.
	/// </summary>
	protected static Color COLOR_BTN_OFF_DAY = Color.gray;
	protected static Color COLOR_BTN_OFF_NIGHT = new Color(0x66/255f, 0x66/255f, 0x66/255f);
	protected static Color COLOR_BTN_ON_DAY = Color.white;
	protected static Color COLOR_BTN_ON_NIGHT = new Color(0.7f, 0.7f, 0.7f);

	/// <summary>
	/// Percent-encoded mail body appended to the mailto links opened by the HandleContactLegendary*
	/// handlers; it must stay URL-encoded to survive in the link.
	/// </summary>
	protected static string legendaryBody = "Congrats%20for%20combining%20this%20item%20!%20To%20be%20honnest%2C%20we%20never%20thought%20someone%20would%20ever%20do%20it.%20Tell%20us%20your%20thoughts%20about%20the%20game%20and%20how%20you%20managed%20to%20master%20it%20so%20well%20(Do%20you%20have%20a%20favorite%20strategy%20%3F%20how%20many%20hours%20did%20you%20play%20%3F%20Is%20your%20cat%20still%20alive%20%3F)%2C%20and%20as%20soon%20as%20we%20work%20on%20some%20more%20powerfull%20items%2C%20we%20will%20count%20on%20you%20to%20help%20us%20design%20them.%0AThe%20CyleNia%20team";

	public const float MENU_SIZE = 40;
	
	/// <summary>
	/// Static counter raised once per HandleUpdate call. It is shared by every PageGame instance
	/// and is never reset here.
	/// </summary>
	public static int frameCount = 0;

	/// <summary>
	/// While true, ShowLosange does nothing, so no popup or veil appears on this page.
	/// </summary>
	public bool rewindMode = false;
	/// <summary>
	/// One-shot flag read by the next PageGame's Start: it is copied into rewindMode and then
	/// cleared.
	/// </summary>
	public static bool nextPageRewindMode = false;
	
	/// <summary>
	/// _interfaceSize is the thickness of the strip reserved for the button row in Layout; buttons
	/// are scaled to it minus 4.
	/// </summary>
	protected float _gearMargin = 2;
	protected float _gearSize = 40;
	protected float _interfaceSize = 40;
	
	protected FSprite _bg;
	protected float _bottomButtonMargin;
	protected GridTile _clickedTile;
	protected FDebugFrameRateGraph _fps;
	public Grid _grid;
	protected GridBg _gridBg;
	protected FInfoStack
	 _infoStack;
	public List<FButton> _interfaceButtons;
	public FContainer _lightShwadowContainer;
	protected System.Action _losangeOverAction;
	protected GoTween _losangeOverlayTween;
	protected FSprite _losangePopup;
	protected LosangePopup _losangePopupOverlay;
	protected GoTween _losangeTween;
	protected GoTween _pauseFxTween;
	protected bool _peaceTime;
	protected FSprite _rewindModeBg;
	protected FSliceButton _rewindModeMore;
	protected FSliceButton _rewindModeOK;
	protected Veil _rewindModeVeil;
	protected GoTween _rotationLockFxTween;
	private FDelayedCallback _saveDelayedCallback;
	private readonly FScrollContainer _scrollContainer;
	protected GoTween _soundMuteFxTween;
	protected Veil _veil;
	public FLightSourceShadow lightSourceShadow;
	
	
	
	
	/// <summary>
	/// Position where the current drag began; moves are measured from here until a swipe fires.
	/// </summary>
	private Vector2 touchStartPos = Vector2.zero;
	/// <summary>
	/// True only between an accepted touch-begin and either a fired swipe or the touch ending, so
	/// each drag yields at most one swipe.
	/// </summary>
	private bool touchDown;
	
	/// <summary>
	/// Page-side copies of the player's prop counts, refreshed after each use from
	/// UiGame.Instances.player.
	/// </summary>
	public int PropAddBloodDefenseNum;
	public int PropAddAttackNum;
	public int PropInNightAttackNum;
	public int RumorNumber;
	public int ResurrectionNum;
	public int PayTributeNum;
	public FLabel SilverName;
	public FLabel ContributionName;
	public FLabel SilverNames;
	public FLabel ContributionNames;
	public FLabel KillsSumName;
	public FLabel KillsSumNames;
	public FLabel KillsSumNamess;
	public FLabel KillsSumNamesss;
	
	public FLabel PayTributeLable;
	public FLabel AddBloodDefenseLable;
	public FLabel AddNightAttackLable;
	public FLabel AddRumorLable;
	public FLabel AddAttackLable;
	public FLabel ResurrectionLable;
	public FLabel NameLable ; //当前玩家名称标签
	public FLabel ContributionLable ; //当前贡献数量标签
	public FLabel GradeLable ;  //当前玩家等级标签
	public FLabel SilverLable ;  //当前银币数量标签
	public FLabel KillsSumLable ;
	public FLabel SilverNameLable ;
	public FLabel ContributionNameLable ;
	public FLabel KillsSumNameLable ;
	public FNode ShopLable;
	public FNode BloodDefenseLable;
	public FNode silkbagLable;
	public FNode PropTime;
	
	
	public HealthBar _healthBar;
	
	/// <summary>
	/// Master switch for swipes from both keyboard and touch. GameOver and HandlePause also test
	/// it.
	/// </summary>
	public bool CanSlide = true;
	
	/// <summary>
	/// When false, ShowInfoStack drops messages and returns false.
	/// </summary>
	public bool canShowInfoStack = true;
	
	/// <summary>
	/// Gate checked by every button handler and prop-use method before it acts.
	/// </summary>
	public bool  CanOnClick= true;
	
	public bool IsRestarted;
	
	/// <summary>
	/// Set in Start from Futile.screen.TagScale when that is 1, 2 or 3; any other value leaves it
	/// at 0.
	/// </summary>
	private int LableScale;

	/// <summary>
	/// Compared with the remote title data's nums count in Advertisement to decide whether the ad
	/// tips panel may open.
	/// </summary>
	public int Nums = 1;
	/// <summary>
	/// Text fields hold the strings shown by the matching labels; each label builder reads its
	/// field when it creates the FLabel.
	/// </summary>
	public string PropTimeText = " ";
	public string BloodDefenseText = "0";
	public string NightAttackLableText = "0";
	public string RumorText = "0";
	public string AttackText= "0";
	public string NameText = "0"; //当前玩家名称标签
	public string GradeNameText = "0";
	public string ContributionText= "0"; //当前贡献数量标签

	public string SilverText ="0";
	
	
	public string ResurrectionText = "0";
	public string PayTributeText= "0";
	
	public string KillsSumText = "0"; 
	public PageGame()
	{
	}

	public Grid Grid
	{
		get { return _grid;}
		set { _grid = value; }
	}

    /// <summary>
    /// Builds a LosangePopup with one action button, plus a second one placed first when both
    /// actionText1 and action1 are given. Both the "......" button and the Cancel button close the
    /// popup through HandleCancel. The popup is shown with zero delay.
    /// </summary>
    protected void AskConfirm(string text, string actionText, FSliceButton.FSliceButtonSignalDelegate action, string actionText1 = null, FSliceButton.FSliceButtonSignalDelegate action1 = null)
    {
        List<FNode> buttons = new List<FNode>() { GetMenuButton(actionText, action) };
        
		List<FNode> cancelButtons = new List<FNode>() { GetMenuButton("Cancel", HandleCancel) };
		
		List<FNode> ellipsisButtons = new List<FNode>() { GetMenuButton("......", HandleCancel) };
        
        if (actionText1 != null && action1 != null )
        {
            buttons.Insert(0, GetMenuButton(actionText1, action1));
        }
        // The background sprite name is fixed, and null means no follow-up action runs after the
        // popup hides.
        ShowLosange("losange_menu", null, 0, new LosangePopup(Futile.screen.width,text,  buttons, ellipsisButtons,cancelButtons,null));
    }

    protected void AskConfirmResetTuto()
    {
		
        AskConfirm("Do you really want to watch again tutorials?", "Reset tuto", HandleConfirmResetTuto);
    }

    /// <summary>
    /// Only the wording changes with gameover; confirming always goes to HandleConfirmRestart1P.
    /// </summary>
    protected void AskConfirmRestart()
    {
        string text;
        if (_grid.gameover) text = "Restart?";
        else text = "Are you sure you want to restart?";
        AskConfirm(text, "Restart", HandleConfirmRestart1P);
    }

    /// <summary>
    /// The grid is torn down before the base page so it is still attached while it cleans up.
    /// </summary>
    public override void Bye()
    {
        _grid.Bye();
        base.Bye();
    }

    /// <summary>
    /// Stops a save queued by SaveWithDelay. The reference is cleared even when Futile.instance is
    /// gone and the stop call cannot be made.
    /// </summary>
    public void CancelSaveWithDelay()
    {
        if (_saveDelayedCallback != null)
        {
            if (Futile.instance != null)
            {
                Futile.instance.StopDelayedCall(_saveDelayedCallback);
            }
            _saveDelayedCallback = null;
        }
    }

    /// <summary>
    /// Swipes are refused while a popup is animating or shown, or while a contextual bubble or a
    /// PopupManager popup is up. Keyboard input tests this; touch drags test the same conditions
    /// except the tween.
    /// </summary>
    public bool CanSwipe()
    {
        if (_losangeTween != null) return false;
        if (_losangePopup != null) return false;
        if (ContextualPopupManager.Instance.IsABubbleDisplayed()) return false;
        if (PopupManager.Instance.IsAPopupDisplayed()) return false;
        return true;
    }

    /// <summary>
    /// Runs every frame from HandleUpdate. Arrow keys swipe, and any other non-mouse key dismisses
    /// whatever is on screen. The early returns below also skip the Escape check for that frame.
    /// </summary>
    protected override void CheckKeyboard()
    {
        if (CanSlide)
        {
            if (CanSwipe())
            {
                if (Input.GetKeyDown(KeyCode.LeftArrow))
                {
                    _grid.SwipeLeft();
                }
                else if (Input.GetKeyDown(KeyCode.RightArrow))
                {
                    _grid.SwipeRight();
                }
                else if (Input.GetKeyDown(KeyCode.UpArrow))
                {
                    _grid.SwipeUp();
                }
                else if (Input.GetKeyDown(KeyCode.DownArrow))
                {
                    _grid.SwipeDown();
                }
            }
            // A key press dismisses at most one thing per frame, in this priority: a pending turn
            // blocks it, then a contextual tip that has been shown long enough, then an idle
            // popup.
            if (Input.anyKeyDown && !Input.GetKeyDown(KeyCode.Mouse0)
                && !Input.GetKeyDown(KeyCode.Mouse1) && !Input.GetKeyDown(KeyCode.Mouse2)
                && !Input.GetKeyDown(KeyCode.Mouse3))
            {
                if (_grid.TurnPending())
                {
                    return;
                }
// 如果是学习类提示
                if (ContextualPopupManager.Instance.HideIfMinimumDisplayDuration())
                {
// This result may not react to the tap, if the help button has been tapped, because the click/tap has been propagated to the help button, or will be propagated to it anyway. In this case, the help button will react then.
                    return;
                }
// _losange 是用来显示一些提示了
                if (_losangePopup != null && _losangeTween == null)
                {
                   // A popup still tweening in (_losangeTween set) is left alone, so a key press
                   // cannot cut its opening animation short.
                   HideLosange();
                    return;
                }
			}
        }

        // Quits the application whenever Escape is pressed, even when CanSlide is false.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
			Application.Quit();
        }
    }
	   /// <summary>
	   /// Builds the single-player end menu with resurrect, challenge and upgrade buttons. The
	   /// handlers stay fixed while Mode only swaps the two label texts: when Mode is true, the
	   /// Challenge button carries the challenge label and the Upgrade button the restart label.
	   /// </summary>
	   protected void GameEnd()
    {
       string challengeText=string.Empty;
       string upgradeText=string.Empty;
       if (UiGame.Instances.player.Mode)
        {
			challengeText="挑战模式";
			upgradeText="重新开始";
		}else
		{
			challengeText="重新开始";
			upgradeText="升级模式";
		}
		List<FNode> challengeButtons = new List<FNode>() { GetMenuButton(challengeText, Challenge) };
        
		List<FNode> upgradeButtons = new List<FNode>() { GetMenuButton(upgradeText, Upgrade) };
        
		List<FNode> resurrectButtons = new List<FNode>() { GetMenuButton("复活", Resurrect) };
        if (GenericProgressData.Instance.currentGameSession.is2PMode())
        {
            string text;
            CharacterTile hero = _grid.GetRemainingHero();
            if (hero == null)
            {
                text = "Game Over No Winners";
				
            }
            else
            {
                text = "Player " + (hero.param0 + 1) + " Wins";
				
            }
        }
        else
        {
            // The popup is shown with empty body text; only its three button rows are filled.
            string terminalText = string.Empty;
            ShowLosange("losange_menu", null, 0, new LosangePopup(Futile.screen.width, terminalText, resurrectButtons, challengeButtons, upgradeButtons, null));
        }
    }
    
	/// <summary>
	/// When no rewarded video is available, the resurrection panel opens straight away. Otherwise
	/// the video is prepared and TapDaqManager.IsResurrectionVideo marks it as a resurrection.
	/// Nothing happens while clicks or slides are disabled.
	/// </summary>
	public void GameOver()
    {  
		// Cancels any delayed call to this same method still pending, so a scheduled game-over
		// cannot fire a second time after this one.
		Futile.instance.StopDelayedCall(GameOver);
		
		
		// The resurrection panel opens without a video when no ad manager exists or it reports no
		// free-credit video available. Otherwise the video is queued with the resurrection flag
		// set.
		if(CanOnClick&&CanSlide)
        {
		if (TapDaqManager.inst == null|| TapDaqManager.inst.CanWatchVideoForFreeCredits()==false)
		{
			Main.instance.NotCanOnClick();
			UiGame.Instance.Resurrections.SetActive(true);
			UiGame.Instance.Resurrection();
			// The grid's public timer is reset to 0 when the panel opens.
			_grid.PubilcTime = 0;
		}else
		{
			TapDaqManager.inst.IsResurrectionVideo=true;
			TapDaqManager.inst.PrepareToShowRewardedVideoCapped();
			
		}
		}
    }
    
	/// <summary>
	/// Without an ad manager this falls back to GameOver, which then opens the resurrection panel
	/// directly because TapDaqManager.inst is null.
	/// </summary>
	public void Resurrect(FSliceButton button)
	{
		if (TapDaqManager.inst == null)
		{
			GameOver();
			return;
		}
		TapDaqManager.inst.IsResurrectionVideo=true;
		TapDaqManager.inst.PrepareToShowRewardedVideoCapped();
	}
	
	
	public FNode GetDayNightNode()
	{
		return _gridBg.GetDayNightNode();
	}
	
	public FNode GetKillCounterNode()
	{
		return _gridBg.GetKillNode();
	}
	
	/// <summary>
	/// Builds a text-only menu button. The sprite is made invisible with alpha 0, so only the label
	/// shows, and the hit area is the label size padded by 200 by 50. For example, a label 120 wide
	/// and 40 high gives a 320 by 90 button.
	/// </summary>
	public static FNode GetMenuButton(string text, FSliceButton.FSliceButtonSignalDelegate action)
        {
            FSliceButton button = new FSliceButton(60, 60, "empty", "empty", Color.white, Color.white, "menu0" );
           
            button.AddLabelA("Newfonts", text, Config.bigTextParams, 2, 0, Color.white);
            button.SetLabelColors(Color.white, Color.gray);
            button.sprite.alpha = 0;
			// Anchors grow with screen size: width times 700 times 0.000001, so a 1000-wide screen
			// gives anchorX 0.7 and a 1500-high screen gives anchorY 1.35.
			button.sprite.anchorX = Futile.screen.width * 700f * 0.000001f;
			button.sprite.anchorY = Futile.screen.height * 900f * 0.000001f;
            button.SignalRelease += action;
            button.SetSizeOrScale(button.labelA.textRect.width + 200, button.labelA.textRect.height + 50);
            return button;
        }

    /// <summary>
    /// Subscribes to resize here; HandleRemovedFromStage unsubscribes, so each add has a matching
    /// remove.
    /// </summary>
    public override void HandleAddedToStage()
    {
        Futile.screen.SignalResize += HandleResize;
        base.HandleAddedToStage();

    }

    protected void HandleCancel(FSliceButton button)
    {
        HideLosange();
    }

    protected void HandleConfirmResetTuto(FSliceButton button)
    {
        HideLosange();
        TutoManager.instance.ResetTutos();
        TutoManager.instance.RequestShowTutoNow(TutoType.GridShow, 0.25f, null, Vector2.zero, null, null, 50);
    }

    /// <summary>
    /// Sets IsRestarted before restarting, then resets the kill count after the new game has started.
    /// </summary>
    protected void HandleConfirmRestart1P(FSliceButton button)
    {
        // IsRestarted is set before the new game starts, and the kill count is zeroed after
        // StartNewGame returns.
        IsRestarted =true;
        HideLosange();
		Main.instance.StartNewGame();
		UiGame.Instances.player.Kills=0;
    }

    public void HandleConfirmRestart1Ps()
    {
		// The flag is raised before ResurrectionBtn runs, so that call sees the grid in
		// resurrection state.
		_grid.IsResurrection=true;
        _grid.ResurrectionBtn();
    }
	
	
	
    protected void HandleConfirmRestart2P(FSliceButton button)
    {
        IsRestarted =true;
        HideLosange();
		Main.instance.StartNewGame();
		// playMode is set after StartNewGame, so it affects the session that call leaves current.
		GenericProgressData.Instance.currentGameSession.playMode = 1;
	}
	

    /// <summary>
    /// Opens the platform mail client through a mailto link; the subject names the legendary item
    /// and the body is legendaryBody.
    /// </summary>
    public void HandleContactLegendaryFood(FSliceButton button)
    {
        Application.OpenURL("mailto:feedback@studio.example?subject=" + 1 + "%20legendary%20potion&Body=" + legendaryBody);
    }

    public void HandleContactLegendaryShield(FSliceButton button)
    {
        Application.OpenURL("mailto:feedback@studio.example?subject=" + 1 + "%20legendary%20shield&Body=" + legendaryBody);
    }

    public void HandleContactLegendaryWeapon(FSliceButton button)
    {
        Application.OpenURL("mailto:feedback@studio.example?subject=" + 1 + "%20legendary%20weapon&Body=" + legendaryBody);
    }

    protected void HandleGameEnd(FSliceButton button)
    {
    }

    /// <summary>
    /// Saves first only when the session's died count is 0, then fades to the credits page in 0.25
    /// s.
    /// </summary>
    public void HandleGoCredits(FSliceButton button)
    {
        if (GenericProgressData.Instance.currentGameSession.died == 0)
        {
            TrySaving();
        }
        Main.instance.FadeToPage(PageType.PageCredits, Color.black, 0.25f, true, -1, true);
    }
    public void HandleGoStatistics(FSliceButton button)
    {
    }

    protected void HandleLeaderboards(FSliceButton button)
    {
		Main.instance.OnApplicationQuit();
    }

    /// <summary>
    /// Runs when the hide tween ends. It removes the faded node and then runs the stored follow-up
    /// action once, clearing it so a later hide cannot run it again.
    /// </summary>
    protected void HandleLosangeHidden(AbstractGoTween tween)
    {
        // Clearing the tween reference here re-enables swipes and touch-begins, which both refuse
        // input while it is set.
        _losangeTween = null;
        (tween.target as FNode).RemoveFromContainer();

        if (_losangeOverAction != null)
        {
            _losangeOverAction();
            _losangeOverAction = null;
        }
    }

    protected void HandleLosangeOverlayHidden(AbstractGoTween tween)
    {
        _losangeOverlayTween = null;
        (tween.target as FNode).RemoveFromContainer();
    }

    protected void HandleLosangeOverlayShown(AbstractGoTween tween)
    {
        _losangeOverlayTween = null;
    }

    protected void HandleLosangeShown(AbstractGoTween tween)
    {
        _losangeTween = null;
    }
    protected void HandleModeRewindTap(Veil veil)
    {
    }

    protected void HandlePageTest(FSliceButton button)
    {
        Main.instance.FadeToPage(PageType.PageTest);
    }
    
	/*按下暂停键之后*/
    protected void HandlePause(FButton button)
    {
		// Opening the pause menu disables sliding and clicking first. restoreClickOnMenuClose is
		// set to 1 on UiGame when the menu opens.
		if (CanOnClick)
		{
			Main.instance.NotCanSlide();
			Main.instance.NotCanOnClick();
			UiGame.Instance.losange_menu.SetActive(true);
			UiGame.Instance.ShowMenuButtons();
			UiGame.Instance.restoreClickOnMenuClose=1;
		}
		
    }
	
	/// <summary>
	/// Opens the prop description panel; ignored while clicks are disabled.
	/// </summary>
	public void PropInstructions(FButton button)//道具说明界面
	{
		
		if (CanOnClick)
		{
			UiGame.Instances.PropPanel.GetComponent<PropInstructions>().ShowProp();
			
		}
	}
	/// <summary>
	/// Shows the how-to-play panel and disables sliding and clicking while it is open.
	/// </summary>
	public void PlayingMethod(FButton button)
	{
		
		if (CanOnClick)
		{
			UiGame.Instances.GameInstructions.SetActive(true);
			Main.instance.NotCanSlide();
			Main.instance.NotCanOnClick();
			
		}
	}
	
	public void shop(FButton button)
	{
		if (CanOnClick)
		{
			UiGame.Instances.ShowShop();
		}
	}

    /// <summary>
    /// Resets the pause button's sprite offsets and rotation and restores a uniform scale from
    /// scaleY, undoing the scaleX pulse started by PauseFx.
    /// </summary>
    protected void HandlePauseFxDone(AbstractGoTween tween)
    {
        _pauseFxTween = null;
        _interfaceButtons[0].sprite.rotation = 0;
        _interfaceButtons[0].sprite.x = 0;
        _interfaceButtons[0].sprite.y = 0;
        _interfaceButtons[0].scale = _interfaceButtons[0].scaleY;
    }

    /// <summary>
    /// Counterpart to HandleAddedToStage; without it a removed page would keep receiving resize
    /// signals.
    /// </summary>
    public override void HandleRemovedFromStage()
    {
        Futile.screen.SignalResize -= HandleResize;
        base.HandleRemovedFromStage();
    }

    /// <summary>
    /// PlayerPrefs.DeleteAll removes every stored preference key for the app, and a new game then
    /// starts as after a confirmed restart.
    /// </summary>
    protected void HandleResetAll(FSliceButton button)
    {
        // Hard reset of the progress
        PlayerPrefs.DeleteAll();
        // A null button is passed because HandleConfirmRestart1P never reads its argument.
        HandleConfirmRestart1P(null);
    }
    /// <summary>
    /// Hides the current popup, then asks for confirmation 0.25 s later. That is longer than the
    /// 0.17 s hide tween.
    /// </summary>
    protected void HandleResetTuto(FSliceButton button)
    {
        HideLosange();
        Futile.instance.StartDelayedCallback(AskConfirmResetTuto, 0.25f);
    }

    /// <summary>
    /// HandleResizeCheck decides whether this resize applies. When it does, overlays are resized at
    /// once and the full Layout is queued through SetNeedLayout.
    /// </summary>
    public override void HandleResize(bool wasOrientationChange)
    {
        if (HandleResizeCheck())
        {
            _infoStack.width = Futile.screen.width;
            _infoStack.height = Futile.screen.height;
            lightSourceShadow.SetSize(Futile.screen.width, Futile.screen.height);
            // The light source sits one screen width to the left and one screen height up from the
            // centre, outside the visible area at the top-left.
            lightSourceShadow.lightSource = new Vector2(-Futile.screen.width, Futile.screen.height);
            SetNeedLayout(false);
        }

    }

    /// <summary>
    /// A finished game restarts at once. A running one gets a confirmation popup after the 0.25 s
    /// delay, so the current popup can hide first.
    /// </summary>
    public void HandleRestart(FSliceButton button)
    {
        HideLosange();
        // The same check is made again in AskConfirmRestart to choose between its two prompts.
        if (_grid.gameover)
        {
            HandleConfirmRestart1P(null);
        }
        else
        {
            Futile.instance.StartDelayedCallback(AskConfirmRestart, 0.25f);
        }
    }

    /// <summary>
    /// Toggles the orientation lock, refreshes the button art and plays the stage wobble.
    /// RotationLockFx ignores its flag argument.
    /// </summary>
    public void HandleRotationLock(FButton button)
    {
        Futile.screen.ToggleLockRotation();
        UpdateInterfaceButtons();
        RotationLockFx(Futile.screen.lockOrientation);
    }
	/*排行榜按钮*/
	public void Ranking(FButton button)
	{
		// Opens the ranking panel and marks it justShown.
		if (CanOnClick)
		{
			UiGame.Instances.PanelRanking();
			UiGame.Instances.rangking.GetComponent<Ui.panelRanking>().justShown=true;
		}
	}

    /// <summary>
    /// Puts the whole stage back to rotation 0 and y 0 after the lock wobble.
    /// </summary>
    protected void HandleRotationLockFxDone(AbstractGoTween tween)
    {
        _rotationLockFxTween = null;
        Futile.stage.rotation = 0;
        Futile.stage.y = 0;
    }
    /// <summary>
    /// Target of SaveWithDelay's delayed callback; saves with the default local-only request.
    /// </summary>
    protected void HandleSave()
    {
        TrySaving();
    }

    /// <summary>
    /// Decides whether a touch starts a drag. Only a true return sets touchDown, and
    /// HandleSingleTouchMoved needs touchDown before it will swipe.
    /// </summary>
    public virtual bool HandleSingleTouchBegan(FTouch touch)
    {
        // Touches the ad layer is catching are never treated as drags.
        if (MyAdsManager.Instance.CatchesTouches())
        {
            return false;
        }
        // No drag may start while a popup is tweening in or out.
        if (_losangeTween != null)
        {
            return false;
        }
        // After game over, any tap outside a popup plays a click and runs GameOver instead of
        // starting a drag.
        if (_grid != null && _grid.gameover && _losangePopup == null)
        {
            FSoundManager.PlaySound("menu0");
			GameOver();
            return false;
        }
        // Edge margin is 5 % of the shorter screen side, capped at 10. A 320 by 480 screen gives
        // 16, capped to 10; a 160 by 240 screen gives 8.
        var safeArea = Mathf.Min(Futile.screen.width, Futile.screen.height) * 0.05f;
        if (safeArea > 10)
        {
            safeArea = 10.0f;
        }
        
        // Touches within the margin of any of the four edges are rejected. The screen is centred
        // on the origin, so the edges are at plus or minus half the width and height.
        if (touch.position.x > Futile.screen.halfWidth - safeArea)
        {
            return false;
        }
        if (touch.position.x < -Futile.screen.halfWidth + safeArea)
        {
            return false;
        }
        if (touch.position.y > Futile.screen.halfHeight - safeArea)
        {
            return false;
        }
        if (touch.position.y < -Futile.screen.halfHeight + safeArea)
        {
            return false;
        }
        touchStartPos = touch.position;
        touchDown = true;
        return true;
    }

    /// <summary>
    /// A cancelled or ended touch drops the drag, so a later move without a fresh touch-begin
    /// cannot swipe.
    /// </summary>
    public virtual void HandleSingleTouchCanceled(FTouch touch)
    {
        touchDown = false;
    }

    public virtual void HandleSingleTouchEnded(FTouch touch)
    {
        touchDown = false;
    }

    /// <summary>
    /// Fires one swipe per drag along whichever axis moved more, once that distance passes
    /// MIN_SWIPE_DIST. For example, a delta of (-25, 10) is horizontal and -25 is below -20, so the
    /// grid swipes left.
    /// </summary>
    public virtual void HandleSingleTouchMoved(FTouch touch)
    {
        if (CanSlide && touchDown)
        {
            if (_losangePopup == null)
            {
                if (!ContextualPopupManager.Instance.IsABubbleDisplayed())
                {
                    if (!PopupManager.Instance.IsAPopupDisplayed())
                    {
                        // The delta is always measured from the touch-begin point, not from the
                        // previous move, so slow drags still add up.
                        var touchDelta = touch.position - touchStartPos;
                        
						var horizontalMove = Mathf.Abs(touchDelta.x);
                        // When the two distances are equal the vertical branch is taken.
                        if (horizontalMove > Mathf.Abs(touchDelta.y))
                        {
                            if (touchDelta.x < 0)
                            {
                                // A short drag such as (15, 5) is below the threshold, so nothing
                                // happens and touchDown stays true, letting further movement still
                                // trigger the swipe.
                                if (touchDelta.x < -MIN_SWIPE_DIST)
                                {
                                    _grid.SwipeLeft();
									
                                    // Clearing touchDown ends the drag, so continued movement
                                    // cannot fire a second swipe.
                                    touchDown = false;
                                }
                            }
                            else
                            {
                                if (touchDelta.x > MIN_SWIPE_DIST)
                                {
                                    _grid.SwipeRight();
                                    touchDown = false;
                                }
                            }
                        }
                        else
                        {
                            // up down
                            if (touchDelta.y < 0)
                            {
                                if (touchDelta.y < -MIN_SWIPE_DIST)
                                {
                                    _grid.SwipeDown();
                                    touchDown = false;
                                }
                            }
                            else
                            {
                                if (touchDelta.y > MIN_SWIPE_DIST)
                                {
                                    _grid.SwipeUp();
                                    touchDown = false;
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Flips the global mute flag and plays the matching button animation.
    /// </summary>
    public void HandleSound()
    {
        FSoundManager.isMuted = !FSoundManager.isMuted;
        SoundMuteFx(FSoundManager.isMuted);
    }

    /// <summary>
    /// Resets the sound button sprite's offsets and rotation after its wobble or shake.
    /// </summary>
    protected void HandleSoundMuteFxDone(AbstractGoTween tween)
    {
        _soundMuteFxTween = null;
        _interfaceButtons[1].sprite.x = 0;
        _interfaceButtons[1].sprite.y = 0;
        _interfaceButtons[1].sprite.rotation = 0;
    }

    // A tap is only an event that occurs if you don't move your mouse between the first touch and the last release
    protected void HandleTap(Veil veil)
    {
        // The veil's tap handler closes the popup with a click sound.
        FSoundManager.PlaySound("menu0");
        HideLosange();
    }

    /// <summary>
    /// Per-frame hook: counts the frame, then polls the keyboard.
    /// </summary>
    protected override void HandleUpdate()
    {
        frameCount++;
        CheckKeyboard();
    }

    /// <summary>
    /// Starts the fade-out of the popup and its overlay and removes the veil at once. Each node
    /// shrinks toward the light source point over 0.17 s, and the node is removed only when its
    /// tween ends.
    /// </summary>
    public void HideLosange()
    {
        if (_losangePopup != null)
        {
            if (_losangeTween != null)
            {
                // An opening tween still running is destroyed, so its completion handler does not
                // clear the new hide tween.
                _losangeTween.destroy();
            }
            // Texture diagonal, from Pythagoras: a 300 by 400 texture gives 500. Dividing the
            // target size by it fits the diamond's diagonal to that size.
            var diagonal =
                Mathf.Sqrt(
                    _losangePopup.textureRect.width * _losangePopup.textureRect.width +
                    _losangePopup.textureRect.height * _losangePopup.textureRect.height);
            var config = new GoTweenConfig().floatProp("alpha", 0)
                .floatProp("x", _gridBg.GetLightSourceGlobalPos().x)
                .floatProp("y", _gridBg.GetLightSourceGlobalPos().y);
            // The final scale matches the losange size on the background. With GetLosangesSize of
            // 50 and a diagonal of 500 the popup ends at scale 0.1.
            config.floatProp("scale", _gridBg.GetLosangesSize() / diagonal);
            config.onComplete(HandleLosangeHidden);
            config.easeType = GoEaseType.SineOut;
            _losangeTween = Go.to(_losangePopup, 0.17f, config);
            // The reference is dropped straight away, so IsLosangeShown turns false while the fade
            // still runs; the tween reference keeps input blocked until it completes.
            _losangePopup = null;
        }

        // The overlay's width already equals its diagonal, so it needs no square-root step.
        if (_losangePopupOverlay != null)
        {
            if (_losangeOverlayTween != null)
            {
                _losangeOverlayTween.destroy();
            }

            var config = new GoTweenConfig().floatProp("alpha", 0)
                .floatProp("x", _gridBg.GetLightSourceGlobalPos().x)
                .floatProp("y", _gridBg.GetLightSourceGlobalPos().y);
            // diagonal == _losangePopupOverlay.width
            config.floatProp("scale", _gridBg.GetLosangesSize() / _losangePopupOverlay.width);
            config.onComplete(HandleLosangeOverlayHidden);
            config.easeType = GoEaseType.SineOut;
            // The overlay's hide tween is stored in _losangeTween, so it also blocks swipes and
            // touches until it is cleared.
            _losangeTween = Go.to(_losangePopupOverlay, 0.17f, config);
            _losangePopupOverlay = null;
        }

        // The veil is removed without animation, so taps reach the board as soon as hiding starts.
        if (_veil != null)
        {
            _veil.RemoveFromContainer();
        }
    }
    /// <summary>
    /// Spawns dust particles at ten times the screen size from the centre, which lies outside the
    /// visible area.
    /// </summary>
    protected void InitSomeResources()
    {
        FxParticles.Dust(new Vector2(Futile.screen.width * 10, Futile.screen.height * 10), 1);
    }

    /// <summary>
    /// Ties count as a best score, because the session's kills are compared with maxKills using
    /// greater-or-equal.
    /// </summary>
    protected bool IsBestScore()
    {
        bool bestScore = false;
        if (GenericProgressData.Instance.currentGameSession.kills >= GenericProgressData.Instance.maxKills)
        {
            bestScore = true;
        }
        return bestScore;
    }

    /// <summary>
    /// True from ShowLosange until HideLosange is called, including during the opening tween.
    /// </summary>
    public bool IsLosangeShown()
    {
        return _losangePopup != null;
    }
    /// <summary>
    /// Positions the grid, its background, the button row and any open popup for the current
    /// screen. It always returns false, and does nothing at all until Start has created the grid.
    /// </summary>
    public override bool Layout()
    {
        if (_grid != null)
        {
            _grid.Layout();
            // Stops any running shake first, so the shake offset does not end up in the new
            // position.
            ShakeUtil.Cancel(_gridBg);
            Rect layoutBounds;
            
			// Extra space set aside for the diamond around the board, on the axis opposite the
			// button strip. It is added before fitting and taken away afterwards.
			float bgAddW = 0;
            float bgAddH = 0;
			// Portrait puts the button strip below the board and landscape puts it to the left;
			// layoutBounds is the screen minus that strip.
			if (Main.instance.IsPortrait())
            {
                // The grid is shifted half the strip size away from the strip, so it sits centred
                // in the space that is left.
                _grid.x = 0;
                _grid.y = -_interfaceSize * 0.5f;
                layoutBounds = new Rect(-Futile.screen.halfWidth, -Futile.screen.halfHeight + _interfaceSize,
                    Futile.screen.width, Futile.screen.height - _interfaceSize);

                bgAddH = _gridBg.losangeAdditionalSize;
            }
            else
            {
                _grid.x = _interfaceSize * 0.5f;
                _grid.y = 0;
                layoutBounds = new Rect(-Futile.screen.halfWidth + _interfaceSize, -Futile.screen.halfHeight,
                    Futile.screen.width - _interfaceSize, Futile.screen.height);

                bgAddW = _gridBg.losangeAdditionalSize;
            }
			
            // The background is placed on the grid's position before it lays out.
            _gridBg.SetPosition(_grid.GetPosition());
            _gridBg.Layout();

            // The background sprite is stretched on each axis to fill the screen exactly, even if
            // its aspect ratio differs.
            _bg.scaleX = Futile.screen.width / _bg.textureRect.width;
            _bg.scaleY = Futile.screen.height / _bg.textureRect.height;
            // Enlarging before the fit makes Fit pick a scale that leaves room for the added size.
            _gridBg.width += bgAddW;
            _gridBg.height += bgAddH;
			
            // Both nodes are fitted into the same bounds with centre alignment; the grid's own
            // scale is overwritten below by the background's.
            SizedContainerUtils.Fit(_gridBg, layoutBounds, NodeAlign.CENTER);
            SizedContainerUtils.Fit(_grid, layoutBounds, NodeAlign.CENTER);

            // Button art and anchors are refreshed before the buttons are positioned.
            UpdateInterfaceButtons();
			
            // The buttons are spread evenly in the strip. With the 14 buttons Start creates and a
            // 300-wide portrait screen, delta is 300 / 15 = 20, so x runs from -130 to 130.
            if (Main.instance.IsPortrait())
            {
                // The row's y is the midpoint between the screen bottom and the background's
                // scaled bottom edge.
                float posY = (-Futile.screen.halfHeight + _gridBg.y - _gridBg.height * 0.5f * _gridBg.scale) * 0.5f;
                float delta = Futile.screen.width / (_interfaceButtons.Count + 1);
                float posX = -Futile.screen.halfWidth + delta;

                foreach (FButton button in _interfaceButtons)
                {
                    button.x = posX;
                    button.y = posY;
                    posX += delta;

                    // Each button is scaled so its hit rect fills the strip minus 4 points: a
                    // 72-high hit rect in a 40-point strip gives 36 / 72 = 0.5.
                    button.scale = (_interfaceSize - 4) / button.hitRect.height;
                }
            }
            else
            {
                // Landscape mirrors portrait: x is the midpoint between the left screen edge and
                // the background's scaled left edge, and buttons are spaced along the height.
                float posX = (-Futile.screen.halfWidth + _gridBg.x - _gridBg.width * 0.5f * _gridBg.scale) * 0.5f;
                float delta = Futile.screen.height / (_interfaceButtons.Count + 1);
                float posY = -Futile.screen.halfHeight + delta;
                
                foreach (FButton button in _interfaceButtons)
                {
                    button.x = posX;
                    button.y = posY;
                    posY += delta;

                    button.scale = (_interfaceSize - 4) / button.hitRect.width;
                }
            }
			
            // The temporary enlargement is removed, so the background's own size is unchanged
            // after layout.
            _gridBg.width -= bgAddW;
            _gridBg.height -= bgAddH;
			
            // Copying the background's fitted scale keeps the grid and its background the same
            // size.
            _grid.scale = _gridBg.scale;

            // An open popup is snapped to its final spot and size with no tween, because the old
            // tween targets are stale after a resize.
            if (_losangePopup != null)
            {
                if (_losangeTween != null)
                {
                    _losangeTween.destroy();
                }
				
                var diagonal =
                    Mathf.Sqrt(
                        _losangePopup.textureRect.width * _losangePopup.textureRect.width +
                        _losangePopup.textureRect.height * _losangePopup.textureRect.height);
				
                // Target diagonal is the distance from the light source to the score point plus
                // one losange size. For example, a distance of 150 and a losange size of 50 give
                // 200.
                var toScore = _gridBg.GetScoreGlobalPos() - _gridBg.GetLightSourceGlobalPos();
                var losangeTargetSize = toScore.magnitude + _gridBg.GetLosangesSize();
				
                _losangePopup.scale = losangeTargetSize / diagonal;
                _losangePopup.x = _gridBg.x;
                _losangePopup.y = _gridBg.y;
            }

            if (_losangePopupOverlay != null)
            {
                if (_losangeOverlayTween != null)
                {
                    _losangeOverlayTween.destroy();
                }
				
                var toScore = _gridBg.GetScoreGlobalPos() - _gridBg.GetLightSourceGlobalPos();
                var losangeTargetSize = toScore.magnitude + _gridBg.GetLosangesSize();
                // The overlay takes the target diagonal directly instead of a scale.
                _losangePopupOverlay.diagonalSize = losangeTargetSize;
                _losangePopupOverlay.x = _gridBg.x;
                _losangePopupOverlay.y = _gridBg.y;
            }

            base.Layout();
        }

        return false;
    }

    /// <summary>
    /// Plays a 0.4 s scaleX pulse up to 1.15 times scaleY on the pause button, after resetting any
    /// pulse still running.
    /// </summary>
    protected void PauseFx()
    {
        if (_pauseFxTween != null)
        {
            _pauseFxTween.destroy();
            _interfaceButtons[0].sprite.rotation = 0;
            _interfaceButtons[0].sprite.x = 0;
            _interfaceButtons[0].sprite.y = 0;
            _interfaceButtons[0].scale = _interfaceButtons[0].scaleY;
        }

        var config = new GoTweenConfig();
        config.onComplete(HandlePauseFxDone);
        // HandlePauseFxDone then restores a uniform scale.
        config.oscillateFloatProp("scaleX", _interfaceButtons[0].scaleY * 1.15f, 0.4f, true, 1);

        _pauseFxTween = Go.to(_interfaceButtons[0].sprite, 0.4f, config);
    }

    /// <summary>
    /// Switches to peace, which updates the buttons and sets the background to day. The animated
    /// path shows the announcement popup and re-attaches the shadow 0.5 s later in PeaceTimeSound;
    /// the plain path attaches it at once.
    /// </summary>
    public void PeaceTime(bool animated = true)
    {
        _peaceTime = true;
        UpdateInterfaceButtons();

        // The grid's PeaceTimePanelDone runs only after the popup has been hidden, through the
        // stored follow-up action.
        if (animated)
        {
            ShowLosange("newnight", _grid.PeaceTimePanelDone);
            Futile.instance.StartDelayedCallback(PeaceTimeSound, 0.5f);
        }
        else
        {
            // The container check stops the shadow from being added a second time.
            if (lightSourceShadow.container == null)
            {
                _lightShwadowContainer.AddChild(lightSourceShadow);
            }
        }

        
        _gridBg.Day();
    }

    /// <summary>
    /// Delayed half of the animated PeaceTime: plays the lock sound and attaches the shadow if it
    /// is not already attached.
    /// </summary>
    protected void PeaceTimeSound()
    {
        FSoundManager.PlaySound("doorlock0");
        if (lightSourceShadow.container == null)
        {
            _lightShwadowContainer.AddChild(lightSourceShadow);
        }
    }
    /// <summary>
    /// Wobbles the whole stage in rotation and y for 0.3 s, after resetting any wobble in progress.
    /// </summary>
    protected void RotationLockFx(bool on)
    {
        if (_rotationLockFxTween != null)
        {
            _rotationLockFxTween.destroy();
            Futile.stage.rotation = 0;
            Futile.stage.y = 0;
        }
        var config = new GoTweenConfig();
        config.onComplete(HandleRotationLockFxDone);
        config.oscillateFloatProp("rotation", 1, 0.1f, true, 1);
        config.oscillateFloatProp("y", 2, 0.12f, true, 1);
        _rotationLockFxTween = Go.to(Futile.stage, 0.3f, config);
    }

    /// <summary>
    /// Restarts a 5 s timer on each call, so a burst of calls produces one save 5 s after the last
    /// of them.
    /// </summary>
    public void SaveWithDelay()
    {
        CancelSaveWithDelay();
        _saveDelayedCallback = Futile.instance.StartDelayedCallback(HandleSave, 5.0f);
    }
    
	/// <summary>
	/// Passes the day flag and ratio straight to the background.
	/// </summary>
	public void SetDayNight(bool day, float ratio)
    {
        _gridBg.SetDayNight(day, ratio);
    }
	
    public void SetKills(int k)
    {
        _gridBg.SetKills(k);
    }
	/**
     * 战斗之中，按钮被点击后显示效果
     */
    public void ShakePeaceTimeBlocked()
    {
        // Shakes the board background; Layout cancels this shake before repositioning.
        ShakeUtil.Go(_gridBg, 1.5f, 3f);
    }
    /// <summary>
    /// Returns whether the message was queued; false while canShowInfoStack is off.
    /// </summary>
    public bool ShowInfoStack(string txt)
    {
        return ShowInfoStack(txt, 0);
    }
    public bool ShowInfoStack(string txt, float delay)
    {
		if (canShowInfoStack)
        {
            _infoStack.Show(txt, delay);
            return true;
        }
		
        return false;
    }

    /// <summary>
    /// Hands off to the social manager's leaderboard display.
    /// </summary>
    protected void ShowLeaderboard()
    {
        SocialManager.Instance.ShowLeaderboards();
    }
	
    /// <summary>
    /// Replaces any popup with a new one that grows from the light source to the board centre. It
    /// also adds a veil that closes it on tap. Only one popup exists at a time; a call during
    /// rewind mode is ignored.
    /// </summary>
    public void ShowLosange(string elementName, System.Action overAction, float delay = 0.5f, LosangePopup losangePopupOverlay = null)
    {
        // Everything below runs only outside rewind mode.
        if (!rewindMode)
        {
            // Old tweens are destroyed and old nodes removed at once, without fading, so two
            // popups never coexist.
            if (_losangeTween != null)
            {
                _losangeTween.destroy();
            }
            if (_losangePopup != null)
            {
                _losangePopup.RemoveFromContainer();
            }
            if (_losangeOverlayTween != null)
            {
                _losangeOverlayTween.destroy();
            }
            if (_losangePopupOverlay != null)
            {
                _losangePopupOverlay.RemoveFromContainer();
            }
            // The veil is created once and reused; its tap handler is wired only at creation.
            if (_veil == null)
            {
                _veil = new Veil(0.3f);
                _veil.tappedAction = HandleTap;
            }

            // Needed for the tutorial as well, in which case HandleTap isn't connected to _veil
            _veil.RemoveFromContainer();
            // The veil is added before the popup, so the popup draws above it and taps outside the
            // popup land on the veil.
            AddChild(_veil);

            _veil.ForceActivateTapOutside(delay + 0.25f); // turn on the veil for 0.25p sec (+ 0.25f because delay)

            // Dynamically calculate all the stuff
            var toScore = _gridBg.GetScoreGlobalPos() - _gridBg.GetLightSourceGlobalPos();
            // Same target size as in Layout: the light-to-score distance plus one losange size.
            var losangeTargetSize = toScore.magnitude + _gridBg.GetLosangesSize();

            // Stored for HandleLosangeHidden, which runs it once after the popup fades out.
            _losangeOverAction = overAction;

            // The sprite is named by elementName, for example "newnight" from PeaceTime or
            // "losange_menu" from the menus.
            _losangePopup = new FSprite(elementName);
            _losangePopup.rotation = 0.0f;
            // Diagonal of the texture, so a 300 by 400 texture gives 500.
            var diagonal =
                Mathf.Sqrt(
                    _losangePopup.textureRect.width * _losangePopup.textureRect.width +
                    _losangePopup.textureRect.height * _losangePopup.textureRect.height);
            // The popup starts invisible at scale 1 on the light source, then tweens in.
            AddChild(_losangePopup);
            _losangePopup.scale = 1.0f;
            _losangePopup.alpha = 0.0f;
            _losangePopup.SetPosition(_gridBg.GetLightSourceGlobalPos());

            // The opening target is four times the fitted scale. With a target of 200 and a
            // diagonal of 500 that gives 200 / 500 * 4 = 1.6. Layout later snaps it to the plain
            // 0.4.
            var toScale = losangeTargetSize / diagonal * 4;
            var config = new GoTweenConfig().floatProp("alpha", 1)
                .floatProp("x", _gridBg.x)
                .floatProp("y", _gridBg.y);
            config.floatProp("scale", toScale);
            config.onComplete(HandleLosangeShown);
            // Both tweens share the same delay, so popup and overlay appear together. The veil
            // stays forced active for that delay plus 0.25 s.
            config.delay = delay;
            config.easeType = GoEaseType.BackOut;
            _losangeTween = Go.to(_losangePopup, 0.25f, config);

            // The overlay is optional and carries the menu text and buttons. Null means only the
            // bare diamond is shown.
            _losangePopupOverlay = losangePopupOverlay;
            if (_losangePopupOverlay != null)
            {
                AddChild(_losangePopupOverlay);
                _losangePopupOverlay.SetPosition(_gridBg.GetLightSourceGlobalPos());
                _losangePopupOverlay.alpha = 0;
                // Its diagonal is set to the target first, and then it starts at the small losange
                // scale and tweens up to scale 1.
                _losangePopupOverlay.diagonalSize = losangeTargetSize;
                _losangePopupOverlay.scale = _gridBg.GetLosangesSize() / _losangePopupOverlay.width;
				
                config = new GoTweenConfig().floatProp("alpha", 1)
                    .floatProp("x", _gridBg.x)
                    .floatProp("y", _gridBg.y);
                config.floatProp("scale", 1);
                config.onComplete(HandleLosangeOverlayShown);
                config.delay = delay;
                config.easeType = GoEaseType.BackOut;
                _losangeOverlayTween = Go.to(_losangePopupOverlay, 0.25f, config);
            }
        }
    }

    /// <summary>
    /// Muting plays a 0.3 s rotation and y wobble. Unmuting plays the click and sound-on sounds and
    /// a 0.75 s x shake. Any wobble in progress is reset first.
    /// </summary>
    protected void SoundMuteFx(bool on)
    {
        if (_soundMuteFxTween != null)
        {
            _soundMuteFxTween.destroy();
            _interfaceButtons[1].sprite.x = 0;
            _interfaceButtons[1].sprite.y = 0;
            _interfaceButtons[1].sprite.rotation = 0;
        }
        var config = new GoTweenConfig();
        config.onComplete(HandleSoundMuteFxDone);
        if (on)
        {
            config.oscillateFloatProp("rotation", 5, 0.1f, true, 1);
            config.oscillateFloatProp("y", 4, 0.12f, true, 1);
            _soundMuteFxTween = Go.to(_interfaceButtons[1].sprite, 0.3f, config);
        }
        else
        {
            FSoundManager.PlaySound("menu0");
            FSoundManager.PlaySound("soundon0");
            config.oscillateFloatProp("x", 4, 0.5f, true, 1);
            _soundMuteFxTween = Go.to(_interfaceButtons[1].sprite, 0.75f, config);
        }
    }
	
	
	
	/**
	 * 点击传言按钮之后调用此方法
	 */
	public void ClickRumor(FButton button)
	{
		// Outside Mode, prop uses are limited by PropNumber: at 2 the use is allowed and raises it
		// to 3, and the next attempt shows the limit tips instead.
		if (UiGame.Instances.player.Mode==true)
		{
			RumorClick();
			
		}
		else
		{
			if (UiGame.Instances.player.PropNumber<3)
			{
				RumorClick();
			}else
			{
				UiGame.Instances.ShowPropNumberTips();
			}
		}
	}
	
	/// <summary>
	/// Uses one rumor item when clicks are enabled and the player has any. It then refreshes the
	/// label by removing the old one and building a new one from RumorText.
	/// </summary>
	public void RumorClick()
	{
		if(CanOnClick && UiGame.Instances.player.RumorNumber > 0)
        {
            _grid.Rumor();
            
			// The player's count is the source of truth; the page's RumorNumber is then copied
			// from it.
			UiGame.Instances.player.RumorNumber--;
			if (RumorNumber < 0)
			{
				RumorNumber = 0;
			}
			RumorNumber = UiGame.Instances.player.RumorNumber;
			RumorText = UiGame.Instances.player.RumorNumber.ToString();
			// The old label must be removed before Rumor builds a replacement, or both would stay
			// on screen.
			RemoveChild(AddRumorLable);
			Rumor();
			// Each use counts toward the 3-use limit checked in ClickRumor.
			UiGame.Instances.player.PropNumber++;
        } 
	}
	
	
	/**
	 * 用来增加血防道具
	 */
	public void ClickAddBloodDefense(FButton button)
	{
		// Same gate as ClickRumor: free in Mode, otherwise allowed while fewer than 3 props have
		// been used.
		if (UiGame.Instances.player.Mode==true)
		{
			AddBloodDefense();
			
		}
		else
		{
			if (UiGame.Instances.player.PropNumber<3)
			{
				AddBloodDefense();
			}else
			{
				UiGame.Instances.ShowPropNumberTips();
			}
		}
	}
	
	/// <summary>
	/// Arms the grid flag before calling AddBloodDefenses, then decrements the stock, rebuilds the
	/// label and counts the use.
	/// </summary>
	public void AddBloodDefense()
	{
		if(CanOnClick && UiGame.Instances.player.PropAddBloodDefenseNum > 0)
        {
            // The flag is set before the call, so AddBloodDefenses sees it armed.
            _grid.IsAddBloodDefenses = true;
            _grid.AddBloodDefenses();
			UiGame.Instances.player.PropAddBloodDefenseNum--;
			PropAddBloodDefenseNum= UiGame.Instances.player.PropAddBloodDefenseNum;
			BloodDefenseText=UiGame.Instances.player.PropAddBloodDefenseNum.ToString();
			RemoveChild(AddBloodDefenseLable);
			BloodDefense();
			UiGame.Instances.player.PropNumber++;
        } 
	}
    
	/**
	 * 兵力补给
	 */
	public void ClickAddAttack(FButton button)
	{
		if (UiGame.Instances.player.Mode==true)
		{
			AddAttackClick();
			
		}
		else
		{
			if (UiGame.Instances.player.PropNumber<3)
			{
				AddAttackClick();
			}else
			{
				UiGame.Instances.ShowPropNumberTips();
			}
		}
	}
	
	/// <summary>
	/// Same pattern as AddBloodDefense, with the count clamped at 0 before it is copied to the page
	/// and label.
	/// </summary>
	public void AddAttackClick()
	{
		if(CanOnClick && UiGame.Instances.player.PropAddAttackNum > 0)
        {
            _grid.IsAddAttacks =true;
            _grid.AddAttacks();
			
			UiGame.Instances.player.PropAddAttackNum--;
			if (UiGame.Instances.player.PropAddAttackNum < 0)  
			{
				UiGame.Instances.player.PropAddAttackNum = 0;
			}
			PropAddAttackNum= UiGame.Instances.player.PropAddAttackNum;
			AttackText=UiGame.Instances.player.PropAddAttackNum.ToString();
			
			RemoveChild(AddAttackLable);
			this.Attack();
			UiGame.Instances.player.PropNumber++;
        } 
	}
	
	
	
	/**
	 * 夜袭
	 */
	public void ClickInNightAttack(FButton button)
	{
		
		if (UiGame.Instances.player.Mode==true)
		{
			UseNightAttack();
			
		}
		else
		{
			if (UiGame.Instances.player.PropNumber<3)
			{
				UseNightAttack();
			}else
			{
				UiGame.Instances.ShowPropNumberTips();
			}
		}
	}
	/// <summary>
	/// Works only while the grid's day countdown is negative. At other times the click does nothing
	/// and no item is used up.
	/// </summary>
	public void UseNightAttack()
	{
	if(CanOnClick && UiGame.Instances.player.PropInNightAttackNum > 0 )
		{
			// The count is decremented and the use counted only inside this branch, so a refused
			// use costs nothing.
			if (_grid._dayCountdown<0)
			{
				_grid.NightAttack();
				UiGame.Instances.player.PropInNightAttackNum--;
			
			if (UiGame.Instances.player.PropInNightAttackNum < 0)
			{
				UiGame.Instances.player.PropInNightAttackNum = 0;
			}
			PropInNightAttackNum= UiGame.Instances.player.PropInNightAttackNum;
			NightAttackLableText=UiGame.Instances.player.PropInNightAttackNum.ToString();
			RemoveChild(AddNightAttackLable);
			NightAttack();
			UiGame.Instances.player.PropNumber++;
			}
        } 
	}
    /// <summary>
    /// Builds the whole page. The order of the steps matters: buttons and labels come first, then
    /// the grid background, shadow, grid, effect layers and info stack, each added above the last.
    /// Layout runs through HandleResize before the grid starts.
    /// </summary>
    public override void Start()
    {
        // The orientation is locked at every start, and the lock wobble plays.
        Futile.screen.lockOrientation = true;
        RotationLockFx(Futile.screen.lockOrientation);
        // Consumes the static one-shot flag, so only this page enters rewind mode.
        if (nextPageRewindMode)
        {
            rewindMode = true;
            nextPageRewindMode = false;
        }
        // Enables the HandleSingleTouch* callbacks for this page.
        EnableSingleTouch();

        // Sizes are set before anything reads _interfaceSize.
        SetSizes();
        _bg = new FSprite("tupian");
        AddChild(_bg);

        // Add the interface buttons
        _interfaceButtons = new List<FButton>();

        // Button order fixes list indices that other code depends on: index 0 is the pause button
        // used by PauseFx, index 1 the settings button used by SoundMuteFx, and index 2 the
        // ranking button changed in UpdateInterfaceButtons.
        FButton button;
        
		//暂停按钮
		button = new FPageGameButton(this, "pictos/pause_day", "pictos/pause_day", null, "menu0");
        // The pause button's art is replaced in UpdateInterfaceButtons.
        AddChild(button);
        button.SetColors(Color.white, Color.gray);
        _interfaceButtons.Add(button);
        button.SignalRelease += HandlePause;
		
		
		// This button plays no click sound of its own.
		button = new FPageGameButton(this, "pictos/pause_day", "pictos/pause_day", null, null);
        AddChild(button);
        button.SetColors(Color.white, Color.gray);
        _interfaceButtons.Add(button);
        button.SignalRelease += ShowBackPanle;
		
		
        //排行榜按钮
		button = new FPageGameButton(this, "pictos/pause_day", "pictos/pause_day", null, "menu0");
        AddChild(button);
        button.SetColors(Color.white, Color.gray);
        _interfaceButtons.Add(button);
        button.SignalRelease += Ranking;
		
		
		//商店按钮
		button = new FPageGameButton(this, "shop", "shop","shop", "shop");
        AddChild(button);
        button.SetColors(Color.white, Color.gray);
        _interfaceButtons.Add(button);
        button.SignalRelease += shop;
		
		//背包
		
		button = new FPageGameButton(this, "Baggage", "Baggage","Baggage", "Baggage");
        AddChild(button);
        button.SetColors(Color.white, Color.gray);
        _interfaceButtons.Add(button);
        button.SignalRelease += ClickAddBloodDefense;
		//血防道具
		
		button = new FPageGameButton(this, "Reinforcements", "Reinforcements","Reinforcements", "Reinforcements");
        AddChild(button);
        button.SetColors(Color.white, Color.gray);
        _interfaceButtons.Add(button);
        button.SignalRelease += ClickAddAttack;
        //兵力补给
		
		
		button = new FPageGameButton(this, "Nightattack", "Nightattack","Nightattack", "Nightattack");
        AddChild(button);
        button.SetColors(Color.white, Color.gray);
        _interfaceButtons.Add(button);
        button.SignalRelease += ClickInNightAttack;
		//夜袭
		
		button = new FPageGameButton(this, "PayTribute", "PayTribute","PayTribute", "PayTribute");
        AddChild(button);
        button.SetColors(Color.white, Color.gray);
        _interfaceButtons.Add(button);
        button.SignalRelease += ClickPayTribute;
		//向我进贡
		
		button = new FPageGameButton(this, "silkbag", "silkbag","silkbag", "silkbag");
        AddChild(button);
        button.SetColors(Color.white, Color.gray);
        _interfaceButtons.Add(button);
        button.SignalRelease += Advertisement;
		//礼品
		
		button = new FPageGameButton(this, "Rumor", "Rumor","Rumor", "Rumor");
        AddChild(button);
        button.SetColors(Color.white, Color.gray);
        _interfaceButtons.Add(button);
        button.SignalRelease += ClickRumor;
		//传言
		
		
		
		
		button = new FPageGameButton(this, "Prop", "Prop","Prop", "Prop");
        AddChild(button);
        button.SetColors(Color.white, Color.gray);
        _interfaceButtons.Add(button);
		button.sprite.scale =0.59f;
		button.SignalRelease += PropInstructions;
		//道具说明界面
		
		
		button = new FPageGameButton(this, "wanfa", "wanfa","wanfa", "wanfa");
        AddChild(button);
        button.SetColors(Color.white, Color.gray);
        _interfaceButtons.Add(button);
		button.sprite.scale =0.59f;
		button.SignalRelease += PlayingMethod;
		//玩法说明
		
		button = new FPageGameButton(this, "Frame", "Frame","Frame", "Frame");
        
        // The two frame buttons go into the list but are never added as children here. Layout
        // still gives them a slot in the row.
        button.SetColors(Color.white, Color.gray);
		button.sprite.scale =	2.65f;
        _interfaceButtons.Add(button);
		
		// The second frame button is set up the same way as the first.
		button = new FPageGameButton(this, "Frame2", "Frame2","Frame2", "Frame2");
        
        button.SetColors(Color.white, Color.gray);
		button.sprite.scale =	2.65f;
        _interfaceButtons.Add(button);
		
		
		
		
		// Label texts are seeded from the player's current counts before any label is built.
		BloodDefenseText=UiGame.Instances.player.PropAddBloodDefenseNum.ToString();
		AttackText=UiGame.Instances.player.PropAddAttackNum.ToString();
		NightAttackLableText=UiGame.Instances.player.PropInNightAttackNum.ToString();
		RumorText=UiGame.Instances.player.RumorNumber.ToString();
		ContributionText= UiGame.Instances.player.ContributionSum.ToString(); //当前贡献数量标签
		SilverText=UiGame.Instances.player.SilverSum.ToString();
		
		NameText = UiGame.Instances.player.NameText;
		KillsSumText =UiGame.Instances.player.Kills.ToString();
		
		
		
		
		// Maps TagScale 1, 2 or 3 to the same LableScale value.
		if (Futile.screen.TagScale==3)
		{
			LableScale=3;
		}else if (Futile.screen.TagScale == 2)
		{
			 LableScale = 2 ;
		}else if (Futile.screen.TagScale == 1)
		{
			LableScale = 1;
		}
		// Created with empty text; only its position is set here.
		ShopLable = new FLabel("Newfonts", string.Empty, Config.gridTextParams);
		ShopLable.x=Futile.screen.width * 0.2f;
		ShopLable.y=Futile.screen.height * 0.45f;
		AddChild(ShopLable);
		
		silkbagLable = new FLabel("Newfonts", string.Empty, Config.gridTextParams);
		silkbagLable.x=Futile.screen.width * 0.43f;
		silkbagLable.y=Futile.screen.height * 0.45f;
		AddChild(silkbagLable);
		// Builds the prop duration label from PropTimeText, which starts as a single space.
		ShowPropTime();
		
		BloodDefenseLable = new FLabel("Newfonts", string.Empty, Config.gridTextParams);
		BloodDefenseLable.x= -Futile.screen.width * 0.43f;
		BloodDefenseLable.y=-Futile.screen.height * 0.4f;
		AddChild(BloodDefenseLable);
		
		// The tribute label, contribution and silver labels, and prop count labels are built in
		// that order.
		PayTribute();
		AddContributionAndSilverLabels();
		AddBtn();
		
		
		// _interfaceButtons must hold at least the first three buttons by now, because this
		// indexes into it.
		UpdateInterfaceButtons();

        // The info stack is created now but added last, so messages draw above everything else.
        _infoStack = new FInfoStack();

        // A 4 by 4 board, with tile size and padding from Config.
        _grid = new Grid(this, 4, 4, Config.tileSize, Config.tilePadding);
		
        // The background is added before the grid, so it draws behind it.
        _gridBg = new GridBg(_grid);
        _gridBg.scaleX = 1;
        _gridBg.scaleY = 1;
        AddChild(_gridBg);

        // The shadow lives in its own container so PeaceTime and WarTime can detach and reattach
        // it without changing its draw order.
        _lightShwadowContainer = new FContainer();
        AddChild(_lightShwadowContainer);
        // Sized to the full screen at first; HandleResize keeps it in step.
        lightSourceShadow = new FLightSourceShadow(Futile.screen.width, Futile.screen.height);

        // Drawn at 7.5 % opacity.
        lightSourceShadow.alpha = 0.075f;
        _lightShwadowContainer.AddChild(lightSourceShadow);

        if (_grid != null)
        {
            AddChild(_grid);
        }

        // Additive effects and particles sit above the grid.
        additiveShaderContainer = new FContainer();
        AddChild(additiveShaderContainer);

        _particles = new FParticleSystem(Config.PARTICLES_MAX);
        AddChild(_particles);

        // Added last, so it is the topmost layer.
        AddChild(_infoStack);

        // Has to be after tutosLayers are created
        HandleResize(true);
        // The grid starts only after the forced layout, so it begins with its final position and
        // scale.
        if (_grid != null)
        {
            _grid.Start();
        }
    }
	
	/// <summary>
	/// Starts a new game with Mode on and the upgrade state off. Challenge does the reverse.
	/// </summary>
	public void Upgrade(FSliceButton button)
    {
        Main.instance.StartNewGame();
		UiGame.Instances.isUpgradeState = false;
		UiGame.Instances.player.Mode=true;
		
    }
	public void Challenge(FSliceButton button)
    {
        Main.instance.StartNewGame();
		UiGame.Instances.isUpgradeState = true;
		UiGame.Instances.player.Mode=false;
		
		
    }
	
	/// <summary>
	/// Opens the settings panel and marks it justShown.
	/// </summary>
	public void ShowBackPanle(FButton button)//设置界面
	{
		if (CanOnClick)
		{
			UiGame.Instances.SetPanel();
			UiGame.Instances.set.GetComponent<SetPanel>().justShown =true;
			
		}
	}
	/**
	 * 进位贡献
	 */
	public void ClickPayTribute(FButton button)
	{
		// Not subject to the 3-use limit. Each use costs one tribute and adds 100 contribution,
		// and both labels are rebuilt from the updated counts.
		if(CanOnClick && UiGame.Instances.player.PayTributeNum > 0)
        {
            // The decrement happens only when the count is positive, so the count stays at or
            // above 0.
            UiGame.Instances.player.PayTributeNum--;
			if (UiGame.Instances.player.PayTributeNum < 0)
			{
				UiGame.Instances.player.PayTributeNum = 0;
			}
			// The label is rebuilt, then the page's count is parsed back from the new text.
			PayTributeText = UiGame.Instances.player.PayTributeNum.ToString();
			RemovePayTribute();
			PayTribute();
			PayTributeNum = int.Parse(PayTributeText);
			// For example, a sum of 250 becomes 350, and ContributionLableText then shows "350".
			UiGame.Instances.player.ContributionSum += 100;
			ContributionText =  UiGame.Instances.player.ContributionSum.ToString();
			RemoveContribution();
			ContributionLableText();
			
        } 
	}
	
	/**
	 * 广告页面
	 */
	public void Advertisement(FButton button)
	{
		// Shows the ad tips panel only while the elapsed time is below the remote adsTime and the
		// remote nums value is at least Nums. Otherwise a toast appears and clicks and slides are
		// turned back on.
		if (CanOnClick && !UiGame.Instances.PropTrue)
		{
			// Both limits come from PlayfabManager.titleData.
			if (UiGame.Instance.time < PlayfabManager.titleData.adsTime&&PlayfabManager.titleData.nums >= Nums)
			{
				if (CanOnClick)
				{
					UiGame.Instances.ShowAdvertisementTipsPanel();
				}
			}else
			{
				// On screens with displayScale above 3, the toast font is raised to 60.
				if (Futile.displayScale >3)
				{
					UiGame.Instance.text.GetComponent<Text>().fontSize =60;
				}
				UiGame.Instance.text.GetComponent<Text>().text = "锦囊已用完，请稍后操作！";
				UiGame.Instance.text.SetActive(true);
				UiGame.Instance.TextJin(); //文本渐现
				// Clicks and sliding are turned back on after the toast.
				Main.instance.CanOnClick();
				Main.instance.CanSlide();
			}
		}
		
		
		// While the prop countdown runs, a toast appears instead, and the method returns.
		if (UiGame.Instances.PropTrue)
		{
			if (Futile.displayScale>3)
			{
					UiGame.Instance.text.GetComponent<Text>().fontSize = 60;
			}
			UiGame.Instance.text.GetComponent<Text>().text = "请倒计时结束再点击！";
			UiGame.Instance.text.SetActive(true);
			UiGame.Instance.TextJin(); //文本渐现
			return;
		}
	}
	
	
	/// <summary>
	/// Removes both currency labels from the page without rebuilding them.
	/// </summary>
	public void RemoveChilds()
	{
		RemoveChild(ContributionLable);
		RemoveChild(SilverLable);
	}
	/**
	 * 清除贡献标签
	 */
	public void RemoveContribution()
	{
		RemoveChild(ContributionLable);
	}
	
	/**
	 * 清除银币标签
	 */
    public void RemoveSilver()
    {
		// Rebuilds the silver label from the current SilverText at scale 1.
		RemoveChild(SilverLable);
		SilverLable = new FLabel("gridfont96", SilverText, Config.gridTextParams);
		SilverLable.x= -Futile.screen.width * 0.3f;
		SilverLable.y= Futile.screen.height * 0.473f;
		SilverLable.scale= 1f;
		AddChild(SilverLable);
    }
	
	/**
	 *清空道具持续时间标签
	 */
	public void RemovePropTime()
	{
		// Removes the duration label; ShowPropTime builds a new one.
		RemoveChild(PropTime);
	}
	/**
	 *初始化道具持续时间
	 */
	public void ShowPropTime()
	{
		// Built from PropTimeText at the top right, at 0.8 scale.
		PropTime = new FLabel("gridfont96", PropTimeText, Config.gridTextParams);
		PropTime.x= Futile.screen.width * 0.42f;
		PropTime.y= Futile.screen.height * 0.42f;
		PropTime.scale= 0.8f;
		AddChild(PropTime);
	}
	
	/// <summary>
	/// These helpers only remove a label. The matching builder (BloodDefense, Attack, NightAttack,
	/// Rumor) must run to show it again.
	/// </summary>
	public void RemoveBloodDefense()
	{
		RemoveChild(AddBloodDefenseLable);
	}
	
	public void RemoveAttack()
	{
		RemoveChild(AddAttackLable);
	}
	
	public void RemoveNightAttack()
	{
		RemoveChild(AddNightAttackLable);
	}
	
	public void RemoveRumor()
	{
		RemoveChild(AddRumorLable);
	}
	public void RemoveResurrection()
	{
		RemoveChild(ResurrectionLable);
	}
	
	public void RemoveKillsSum()
	{
		RemoveChild(KillsSumLable);
	}
	
	
	
	/**
	 * 初始化按钮数量和标签
	 */
	public void AddBtn()
	{
		
		// Builds the four prop count labels from their text fields, then the kill count label.
		BloodDefense();
		
		this.Attack();
		
		NightAttack();
		
		Rumor();
		KillsSums();
	}
	
	
	/// <summary>
	/// Builds the kill count label but does not add it to the page or position it.
	/// </summary>
	public void KillsSums()
	{
		// The text comes from KillsSumText, which Start sets from the player's kill count.
		KillsSumLable = new FLabel("gridfont96", KillsSumText, Config.gridTextParams);
		KillsSumLable.scale =  1f;

	}
	
	
	/// <summary>
	/// Positions are fractions of the screen size. On a 1000 by 800 screen this label sits at x
	/// -400, y -328.
	/// </summary>
	public void BloodDefense()
	{
		AddBloodDefenseLable = new FLabel("gridfont96", BloodDefenseText, Config.gridTextParams);
		AddBloodDefenseLable.x= -Futile.screen.width * 0.4f;
		AddBloodDefenseLable.y= -Futile.screen.height * 0.41f;
		AddBloodDefenseLable.scale= 1f;
		AddChild(AddBloodDefenseLable);
	}
	
	/// <summary>
	/// Builds the attack count label from AttackText, placed on the same row as the blood defense
	/// label.
	/// </summary>
	public void Attack()
	{
		AddAttackLable = new FLabel("gridfont96", AttackText, Config.gridTextParams);
		AddAttackLable.x= -Futile.screen.width * 0.2f;
		AddAttackLable.y= -Futile.screen.height * 0.41f;
		AddAttackLable.scale= 1f;
		AddChild(AddAttackLable);
	}
	
	/// <summary>
	/// Builds the night attack count label from NightAttackLableText, near the horizontal centre of
	/// that row.
	/// </summary>
	public void NightAttack()
	{
		AddNightAttackLable = new FLabel("gridfont96", NightAttackLableText, Config.gridTextParams);
		AddNightAttackLable.x= Futile.screen.width * 0.002f;
		AddNightAttackLable.y= -Futile.screen.height * 0.41f;
		AddNightAttackLable.scale= 1f;
		AddChild(AddNightAttackLable);
	}
	
	/// <summary>
	/// Builds the rumor count label from RumorText, at the right end of that row.
	/// </summary>
	public void Rumor()
	{
		AddRumorLable = new FLabel("gridfont96", RumorText, Config.gridTextParams);
		AddRumorLable.x= Futile.screen.width * 0.4f;
		AddRumorLable.y= -Futile.screen.height * 0.41f;
		AddRumorLable.scale= 1f;
		AddChild(AddRumorLable);
	}
	
	
	
	/**
	 * 更新银币数量
	 */
	public void UpdateSilver(int silverToAdd)
	{
		// Shows the player's silver plus silverToAdd without changing SilverSum: a sum of 120 with
		// 30 added shows "150".
		RemoveChild(SilverLable);
		// The displayed value is computed here only; nothing is written back to the player.
		SilverText = (UiGame.Instances.player.SilverSum+silverToAdd).ToString();
		SilverLable = new FLabel("gridfont96", SilverText, Config.gridTextParams);
		SilverLable.x= -Futile.screen.width * 0.3f;
		SilverLable.y= Futile.screen.height * 0.473f;
		SilverLable.scale= 1f;
		AddChild(SilverLable);
	}
	/// <summary>
	/// Rebuilds the silver label from the player's actual SilverSum at scale 1.
	/// </summary>
	public void UpdateSilver()
	{
		RemoveChild(SilverLable);
		SilverText = UiGame.Instances.player.SilverSum.ToString();
		SilverLable = new FLabel("gridfont96", SilverText, Config.gridTextParams);
		SilverLable.x= -Futile.screen.width * 0.3f;
		SilverLable.y= Futile.screen.height * 0.473f;
		SilverLable.scale= 1f;
		AddChild(SilverLable);
	}
	
	
	/// <summary>
	/// Removes both currency labels and builds them again from the current text fields.
	/// </summary>
	public void RefreshContributionAndSilverLabels()
	{
		
		
		RemoveChild(ContributionLable); //清除当前贡献数量标签
		RemoveChild(SilverLable); //当前银币数量标签
		
		// The builder reads ContributionText and SilverText as they stand, so update those first.
		AddContributionAndSilverLabels();
	}
	
	
	/*
	 * 初始化进贡标签
	 */
	public void PayTribute()
	{
		// The text is refreshed from the player's tribute count every time the label is built.
		PayTributeText =UiGame.Instances.player.PayTributeNum.ToString();
		PayTributeLable = new FLabel("gridfont96", PayTributeText, Config.gridTextParams);
		PayTributeLable.x= Futile.screen.width * 0.22f;
		PayTributeLable.y= -Futile.screen.height * 0.41f;
		PayTributeLable.scale= 1f ;
		AddChild(PayTributeLable);
	}
	/**
	 * 删除进贡标签
	 * **/
	public void RemovePayTribute()
	{
		// Removes the tribute label; PayTribute builds it again.
		RemoveChild(PayTributeLable);
	}
	
	/*
	 * 初始化计算贡献标签
	 */
	public void ContributionLableText()
	{
		// Reads the sum through UiGame.Instance, then builds the contribution label at 0.8 scale.
		ContributionText = UiGame.Instance.player.ContributionSum.ToString();
		ContributionLable = new FLabel("gridfont96", ContributionText, Config.gridTextParams);
		ContributionLable.x= Futile.screen.width * 0.42f;
		ContributionLable.y= Futile.screen.height * 0.473f;
		ContributionLable.scale= 0.8f ;
		AddChild(ContributionLable);
	}
	
	/// <summary>
	/// Builds both currency labels from the text fields. Silver is at 0.8 scale here, while
	/// UpdateSilver and RemoveSilver use 1.
	/// </summary>
	public void AddContributionAndSilverLabels()
	{
		ContributionLable = new FLabel("gridfont96", ContributionText, Config.gridTextParams);
		ContributionLable.x= Futile.screen.width * 0.42f;
		ContributionLable.y= Futile.screen.height * 0.473f;
		ContributionLable.scale= 0.8f ;
		AddChild(ContributionLable);


		SilverLable = new FLabel("gridfont96", SilverText, Config.gridTextParams);
		SilverLable.x= -Futile.screen.width * 0.3f;
		SilverLable.y= Futile.screen.height * 0.473f;
		SilverLable.scale= 0.8f ;
		AddChild(SilverLable);
	}
	
	   /// <summary>
	   /// Always saves progress locally and, when the grid allows it, the current session too. It
	   /// also sends to the server when the caller asks, when more than 60 s have passed since the
	   /// last server save, or when PlayfabManager.shouldSave is set.
	   /// </summary>
	   public void TrySaving(bool saveToServer = false)
    {
        // The 60 s timer is reset only when it is the trigger, not when the caller or the flag
        // forces the server save.
        if (Futile.sinceFromLastSaveTime > 60.0f)
        {
            saveToServer = true;
            Futile.sinceFromLastSaveTime = 0.0f;
        }
		
		// A pending flag forces the server save; it is cleared below once SavePlayer has been
		// called.
		if(PlayfabManager.shouldSave)
        {
			saveToServer = true;
        }
		
		// The player record goes to the server only on this path.
		if (saveToServer)
        {
            PlayfabManager.SavePlayer(UiGame.Instances.player);
            PlayfabManager.shouldSave = false;
        }

        // Play time is flushed before Save, so the saved data includes the current session's
        // duration.
        GenericProgressData.Instance.FlushPlayDuration();
        GenericProgressData.Instance.Save(saveToServer);
        // A queued delayed save is cancelled, because this call has just saved.
        CancelSaveWithDelay();
        // The session is saved only when the grid reports it can be saved.
        if (_grid != null && _grid.CanSave())
        {
            GenericProgressData.Instance.currentGameSession.Save(_grid, saveToServer);
        }
    }

    /// <summary>
    /// Resets art and anchors for the first three buttons. Anchors scale with the screen: a
    /// 1000-wide screen gives the pause button anchorX -2.35.
    /// </summary>
    protected void UpdateInterfaceButtons()
    {
        // Indices 0 and 1 are used without a count check, so the list needs at least two buttons;
        // index 2 is guarded.
        _interfaceButtons[0].SetElements("pictos/pause_day", "pictos/pause_day", null);
        _interfaceButtons[0].anchorX = -Futile.screen.width * 0.00235f;
        _interfaceButtons[0].anchorY = -Futile.screen.height * 0.0133f;
        if (FSoundManager.isMuted)
        {

            _interfaceButtons[1].SetElements("Set", "Set",null);
            _interfaceButtons[1].anchorX = Futile.screen.width*0.0022f;
            _interfaceButtons[1].anchorY = -Futile.screen.height*0.0135f;
        }
        else
        {
             _interfaceButtons[1].SetElements("Set", "Set", null);
            _interfaceButtons[1].anchorX = Futile.screen.width*0.0022f;
            _interfaceButtons[1].anchorY = -Futile.screen.height*0.0135f;
        }

        // The third button gets the same art and anchors whether or not the orientation is locked.
        if (_interfaceButtons.Count > 2)
        {
            if (!Futile.screen.lockOrientation)
            {
                _interfaceButtons[2].SetElements("Ranking", "Ranking", null);
                _interfaceButtons[2].anchorX = -Futile.screen.width*0.0035f;
                _interfaceButtons[2].anchorY = -Futile.screen.height*0.0136f;

            }
            else
            {
                _interfaceButtons[2].SetElements("Ranking", "Ranking", null);
                _interfaceButtons[2].anchorX = -Futile.screen.width *0.0035f;
                _interfaceButtons[2].anchorY = -Futile.screen.height*0.0136f;
            }
        }
    }
	
	/// <summary>
	/// The ratio argument is replaced by 0 before forwarding, so GridBg.Warning always receives 0
	/// from here.
	/// </summary>
	public bool Warning(int lvl, bool peace, float ratio)
    {
		
		ratio =0;
		return _gridBg.Warning(lvl, peace, ratio);
    }

    /// <summary>
    /// Switches to war, which updates the buttons and sets the background to night. The animated
    /// path shows the "newday" popup and detaches the shadow 0.5 s later in WarTimeSound; the plain
    /// path detaches it at once.
    /// </summary>
    public void WarTime(bool animated = true)
    {
        _peaceTime = false;
        UpdateInterfaceButtons();

        // The grid's WarTimePanelDone runs after the popup hides, through the stored follow-up
        // action.
        if (animated)
        {
            ShowLosange("newday", _grid.WarTimePanelDone);
            Futile.instance.StartDelayedCallback(WarTimeSound, 0.5f);
        }
        else
        {
            // Removing a shadow that is already detached is harmless, so no container check is
            // needed.
            lightSourceShadow.RemoveFromContainer();
        }

        _gridBg.Night();
    }

    /// <summary>
    /// Delayed half of the animated WarTime: plays the intro sound and detaches the shadow.
    /// </summary>
    protected void WarTimeSound()
    {
        FSoundManager.PlaySound("wartimeintro0");
        lightSourceShadow.RemoveFromContainer();
    }
    /// <summary>
    /// Takes a weather type; the body is empty, so the call has no effect.
    /// </summary>
    public void Weather(WeatherType weather)
    {
    }
}
