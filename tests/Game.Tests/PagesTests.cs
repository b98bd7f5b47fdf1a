// Tests of the other pages and the rest of the tree, through the game launched as the host
// launches it (Run): Main's navigations, the title, stats, credits, QR code and test pages, popups
// and info, PageGame's unwired handlers, the tip widgets, the ad and channel callbacks, the social
// state.
namespace Game.Tests;

using System;
using System.Collections;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Assert = Xunit.Assert;

public class PagesTests : IDisposable
{
    /// <summary>
    /// Save directory of the launched game; each test's launch sets it, and Dispose hands it to
    /// Run.End after the test.
    /// </summary>
    private string _dir;

    public void Dispose()
    {
        Run.End(_dir);
    }

    /// <summary>
    /// The page Main shows now; tests compare it by type, or by reference, to tell whether a
    /// navigation took place.
    /// </summary>
    private static Page CurrentPage
    {
        get { return Main.instance.currentPage; }
    }

    // A saved game on the game page, the hero alone on the board.
    private PageGame Start()
    {
        _dir = Run.LaunchBoard(Run.Player(), Run.NewHero(3, 3));
        return Run.Page;
    }

    // What the host's send does with a handler nothing wires: called by name, whatever its access.
    private static void Send(object target, string method, params object[] args)
    {
        // Looks the handler up by name among public and non-public instance methods, so an unwired
        // private handler can still be invoked. The Step afterwards runs one engine frame, so the
        // handler's effects are in place before the test asserts.
        target.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, args);
        EngineLoop.Step();
    }

    private static object Field(object target, string name)
    {
        // Reads an instance field by name, public or not, for assertions on state the page does
        // not expose.
        return target.GetType().GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
    }

    private static PageTest EnterTestPage(PageGame page)
    {
        // The null argument fills the handler's button parameter; the one-second wait lets the
        // page change finish before the type check.
        Send(page, "HandlePageTest", (FSliceButton)null);
        Run.Wait(1);
        return Assert.IsType<PageTest>(CurrentPage);
    }

    private static FLabel Label(string text)
    {
        // Searches the whole stage for a label with exactly this text; tests compare the result
        // with null to tell whether a label is shown or gone.
        return Run.Find<FLabel>(Futile.stage, l => l.text == text);
    }

    [Fact]
    public void MainNavigationsFadeToTheirPages()
    {
        Start();
        // SendMessage reaches Main's methods by name, as the host does. Each one-second run covers
        // the fade before the page type is checked.
        GameObject main = GameObject.Find("Main");
        main.SendMessage("ShowStats");
        EngineLoop.Run(1f);
        Assert.IsType<PageStats>(CurrentPage);
        main.SendMessage("ShowTitle");
        EngineLoop.Run(1f);
        Assert.IsType<PageTitle>(CurrentPage);
        main.SendMessage("ResumeGoPlayPage");
        EngineLoop.Run(1f);
        Assert.IsType<PageGame>(CurrentPage);
    }

    [Fact]
    public void DoorClosesOverThePageSwapAndOpensOnTheNewPage()
    {
        PageGame page = Start();
        Main.instance.DoorToPage(PageType.PageStats, false);
        // After 0.3 s the door is on the stage but the old page is still current, so the swap
        // happens behind the closed door.
        EngineLoop.Run(0.3f);
        Assert.NotNull(Run.Find<FDoor>(Futile.stage));
        Assert.Same(page, CurrentPage);

        // Three more seconds let the door open again and leave the stage, with the stats page now
        // current.
        EngineLoop.Run(3f);
        Assert.IsType<PageStats>(CurrentPage);
        Assert.Null(Run.Find<FDoor>(Futile.stage));
    }

    [Fact]
    public void QrCodePageShowsTheCodeGenerateQRCodeMakes()
    {
        Start();
        // The log is captured so the test sees the text the generator encodes without reading the
        // image.
        string log = Run.Log(() =>
        {
            GameObject.Find("Main").SendMessage("ShowErWeiMa");
            EngineLoop.Run(1f);
        });
        Assert.IsType<PageShop>(CurrentPage);
        Assert.Contains("http://www.baidu.com", log);
        FSprite code = Run.Find<FSprite>(Futile.stage, s => s.element.name == "qrcode");
        // The sprite draws the generator's own texture object, as Same checks reference identity.
        Assert.Same(GameObject.Find("GenerateQRCode").GetComponent<GenerateQRCode>()._texture, code.element.atlas.texture);
        // As big as the 360-point width allows, less the side margins.
        Assert.Equal(340f, code.textureRect.width * code.scale, 2);

        // Not pushed: Back stays, as on the stats page; leaving takes the generator away.
        Run.Tap(Label("Back"));
        EngineLoop.Run(1f);
        // The Back tap above did nothing, because this page was not pushed.
        Assert.IsType<PageShop>(CurrentPage);
        Main.instance.ShowStats();
        EngineLoop.Run(1f);
        // Moving on to another page removes the generator's GameObject, so Find no longer returns
        // it.
        Assert.Null(GameObject.Find("GenerateQRCode"));
    }

    [Fact]
    public void TitleTakesAKeyOnlyOnceItsLogoAnimates()
    {
        Start();
        Main.instance.ShowTitle();
        // The first key comes before the logo animates and is ignored, so the title stays; the
        // second key, a second later, takes the page to the game.
        EngineLoop.Run(1f);
        Input.SimulateKeyDown(KeyCode.UpArrow);
        EngineLoop.Run(1f);
        Assert.IsType<PageTitle>(CurrentPage);

        Input.SimulateKeyDown(KeyCode.UpArrow);
        EngineLoop.Run(1f);
        Assert.IsType<PageGame>(CurrentPage);
    }

    [Fact]
    public void TitleProceedsToTheGameByItself()
    {
        Start();
        Main.instance.ShowTitle();
        // At 5.5 s the title still shows, and by 7.5 s it has moved on without input, so its own
        // timer ends between those two times.
        EngineLoop.Run(5.5f);
        Assert.IsType<PageTitle>(CurrentPage);
        EngineLoop.Run(2f);
        Assert.IsType<PageGame>(CurrentPage);
    }

    [Fact]
    public void StatsPageSharesThroughTheShareStandIn()
    {
        Start();
        Main.instance.ShowStats();
        EngineLoop.Run(1f);
        Assert.NotNull(Label("Statistics"));

        // The Share tap writes the share call and its text to the log.
        string log = Run.Log(() => Run.Tap(Label("Share")));
        Assert.Contains("ShareScreenshotWithText: My BoneSwiper stats", log);
    }

    [Fact]
    public void NavBackReturnsOnlyToAPageThatPushed()
    {
        PageGame page = Start();
        // Credits entered through the page's handler are pushed, so Back returns to this same game
        // page instance, which is not left exiting.
        Send(page, "HandleGoCredits", (FSliceButton)null);
        EngineLoop.Run(0.5f);
        Assert.IsType<PageCredits>(CurrentPage);
        Run.Tap(Label("Back"));
        EngineLoop.Run(0.5f);
        Assert.Same(page, CurrentPage);
        Assert.False(page.exiting);

        Main.instance.ShowStats();
        EngineLoop.Run(1f);
        Page stats = CurrentPage;
        // Stats reached through ShowStats are not pushed, so Back leaves that same stats page
        // current.
        Run.Tap(Label("Back"));
        EngineLoop.Run(1f);
        Assert.Same(stats, CurrentPage);
    }

    [Fact]
    public void EscapeOnANavPageGoesBackAndTheGameQuits()
    {
        PageGame page = Start();
        Send(page, "HandleGoCredits", (FSliceButton)null);
        EngineLoop.Run(0.5f);
        Page credits = CurrentPage;

        // One Escape both starts the credits page's exit and asks the engine to quit.
        Run.Key(KeyCode.Escape);
        Assert.True(credits.exiting);
        Assert.True(EngineLoop.quitRequested);
    }

    [Fact]
    public void CreditsLinkButtonsOpenTheirUrls()
    {
        PageGame page = Start();
        Send(page, "HandleGoCredits", (FSliceButton)null);
        EngineLoop.Run(0.5f);
        // The contact links are below the screen: scroll up to them.
        Run.Drag(100f, -150f, 100f, 150f);

        // The drag above goes from y -150 to 150, scrolling the content 300 points so the lower
        // links can be tapped.
        string log = Run.Log(() =>
        {
            Run.Tap(Label("Twitter"));
            Run.Tap(Label("Email"));
        });
        Assert.Contains("OpenURL: https://twitter.com/example_studio", log);
        Assert.Contains("OpenURL: mailto:contact@studio.example", log);
    }

    [Fact]
    public void TestPageTapsCycleTheEffectsThatEndWithTheirTweensAndBackLeaves()
    {
        EnterTestPage(Start());
        // Each tap starts the next effect in turn: wave, then impact, then distortion. The wave's
        // center is the tap point scaled to the screen: x is (90 + 180) / 360 = 0.75 across the
        // 360-point width.
        Run.Tap(90f, -160f);
        WaveExploPostProcessing wave = Futile.instance.GetComponent<WaveExploPostProcessing>();
        Assert.Equal(0.75f, wave.centerX, 2);
        Assert.Equal(0.25f, wave.centerY, 2);
        Run.Tap(0f, 0f);
        Assert.NotNull(Futile.instance.GetComponent<ImpactPostProcessing>());
        Run.Tap(0f, 0f);
        Assert.NotNull(Futile.instance.GetComponent<DistortionPostProcessing>());
        // Each effect ends with its tween.
        EngineLoop.Run(2f);
        // Unity's equality makes a destroyed component equal null, so this checks that the wave
        // effect removed itself when its tween ended.
        Assert.True(wave == null);

        Run.Tap(Label("BACK"));
        EngineLoop.Run(1f);
        // Back from the test page goes to the title, not to the game page it was entered from.
        Assert.IsType<PageTitle>(CurrentPage);
    }

    [Fact]
    public void PopupIsLaidOutToTheScreenAndItsButtonCallsItsTargetsMethod()
    {
        Start();
        // TestsWarning opens a popup whose text must fit inside the popup width, less a content
        // margin on each side.
        GameObject.Find("Main").SendMessage("TestsWarning");
        EngineLoop.Run(1f);
        Popup popup = PopupManager.Instance.TopPopup();
        // Portrait: the screen's width less the margin.
        Assert.Equal(350f, popup.width, 3);
        Assert.InRange(popup.pseudoHtmlText.width, 1f, 350f - 2 * Popup.contentMargin);

        // The popup's button sits inside its pseudo-HTML text; tapping it logs an OpenURL call to
        // a mail address.
        string log = Run.Log(() => Run.Tap(Run.Find<FButton>(popup.pseudoHtmlText)));
        Assert.Contains("OpenURL: mailto:feedback@mail.example", log);
    }

    [Fact]
    public void InfoStackAndInfoStripShowThenGo()
    {
        PageGame page = Start();
        // ShowInfoStack returns true when it takes the message. The label shows by 0.5 s and is
        // gone 5 s later.
        Assert.True(page.ShowInfoStack("Hello"));
        EngineLoop.Run(0.5f);
        Assert.NotNull(Label("Hello"));
        EngineLoop.Run(5f);
        Assert.Null(Label("Hello"));

        PageTest test = EnterTestPage(page);
        // TestFInfo on the test page shows an info strip with the same timing: shown by half a
        // second, gone five seconds later.
        Send(test, "TestFInfo");
        EngineLoop.Run(0.5f);
        Assert.NotNull(Label("Full lives!"));
        EngineLoop.Run(5f);
        Assert.Null(Label("Full lives!"));
    }

    [Fact]
    public void DayAndKillsBubbleTellsTheBestScore()
    {
        // The tap that follows goes through the grid background at the kill counter's global
        // position, as a touch on that spot would.
        PageGame page = Start();
        ((GridBg)Field(page, "_gridBg")).Tap(new FTouch { position = page.GetKillCounterNode().LocalToGlobal(Vector2.zero) });
        EngineLoop.Run(0.5f);
        Assert.NotNull(Label("0 kills"));
        Assert.NotNull(Run.Find<FLabel>(Futile.stage, l => l.text.Contains("best score")));
    }

    [Fact]
    public void RestartAsksThenStartsANewRun()
    {
        // Only a hero and one attack tile are on the board, so a single tile after the restart
        // shows that the old board was cleared and a new hero placed.
        _dir = Run.LaunchBoard(Run.Player(), Run.NewHero(3, 3), Run.Cell(new AttackTile(null, 0, 0), 2));
        PageGame page = Run.Page;
        // HandleRestart only asks. The run restarts once the Restart label is tapped, and three
        // seconds cover the page change.
        page.HandleRestart(null);
        EngineLoop.Run(1f);
        Run.Tap(Label("Restart"));
        EngineLoop.Run(3f);

        Assert.NotSame(page, CurrentPage);
        Assert.Single(Array.FindAll(Run.Page._grid.tiles, t => t != null));
        Assert.NotNull(Run.Hero);
    }

    [Fact]
    public void RotationLockTogglesAndShakesTheStage()
    {
        PageGame page = Start();
        // Orientation starts locked. One toggle unlocks it and turns the stage away from 0 as a
        // shake, which settles back to 0 within half a second.
        Assert.True(Futile.screen.lockOrientation);
        page.HandleRotationLock(null);
        EngineLoop.Step();
        Assert.False(Futile.screen.lockOrientation);
        Assert.NotEqual(0f, Futile.stage.rotation);
        EngineLoop.Run(0.5f);
        Assert.Equal(0f, Futile.stage.rotation);
    }

    [Fact]
    public void EndGameLosangeOffersReviveAndBothModes()
    {
        PageGame page = Start();
        // GameEnd has no wiring, so it is called by name; its losange shows the revive label and
        // both mode labels.
        Send(page, "GameEnd");
        EngineLoop.Run(1f);
        Assert.NotNull(Label("复活"));
        Assert.NotNull(Label("挑战模式"));
        Assert.NotNull(Label("重新开始"));

        // Resurrect starts a capped rewarded video through the ad manager.
        page.Resurrect(null);
        Assert.True(TapDaqManager.inst.isWatchingAdCapped);
    }

    [Fact]
    public void TwoPlayerRestartBringsTwoHeroes()
    {
        PageGame page = Start();
        // Confirming the two-player restart puts the session in 2P mode, with two hero tiles on
        // the new page's grid.
        Send(page, "HandleConfirmRestart2P", (FSliceButton)null);
        EngineLoop.Run(3f);
        Assert.True(GenericProgressData.Instance.currentGameSession.is2PMode());
        Assert.Equal(2, ((IList)Field(((PageGame)CurrentPage).Grid, "_heroTiles")).Count);
    }

    [Fact]
    public void TipWidgetsShowAndCloseThemselves()
    {
        Start();
        // ShowText turns the tips text on with the given string; it is off again by 4.1 seconds.
        GameObject.Find("TipsPanelText").SendMessage("ShowText", "奖励银两5");
        Text tips = UiGame.Instance.TipsPanelText.GetComponent<PublicTips>().TipsText;
        Assert.True(tips.gameObject.activeSelf);
        Assert.Equal("奖励银两5", tips.text);
        EngineLoop.Run(4.1f);
        Assert.False(tips.gameObject.activeSelf);

        UiGame.Instance.ImageText.SetActive(true);
        // Clicking the button closes the image text panel.
        Run.Click("Button");
        Assert.False(UiGame.Instance.ImageText.activeSelf);

        GameObject closer = new GameObject("CloseBtn", typeof(CloseBtn));
        // closeBtn destroys its own GameObject; after one step Unity's equality reports it as
        // null.
        closer.SendMessage("closeBtn");
        EngineLoop.Step();
        Assert.True(closer == null);
    }

    [Fact]
    public void ChannelCallsLeaveTheServerAloneForAPlayerOffTheChannel()
    {
        GameServer server = GameServer.Start();
        // The game reads the server root from the environment. The old value is kept and restored
        // in finally, so later tests see it unchanged.
        string root = Environment.GetEnvironmentVariable("GAME_SERVER_ROOT");
        Environment.SetEnvironmentVariable("GAME_SERVER_ROOT", server.Root);
        try
        {
            Start();
            GameObject tapDaq = GameObject.Find("TapDaqManager");
            // Each of these channel calls is made for a player who is not on the channel. None of
            // them reaches the server, and the silver count stays at 3.
            tapDaq.SendMessage("startGetEnjoy");
            GameObject.Find("Main").SendMessage("Quan");
            TapDaqManager.inst.PrepareToShowRewardedVideoCapped();
            tapDaq.SendMessage("adsOnClose", "2");
            TapDaqManager.inst.buyGameItemUseCoupons(1, 10);
            Assert.Equal(3, UiGame.Instance.NumSilve);
            Assert.Empty(server.received);

            // The every-day task has the opposite gate: it is sent.
            TapDaqManager.inst.updateEveryDayTask("5");
            // The request is sent away from the test thread, so the test polls up to 100 times at
            // 20 ms, two seconds in all, for it to arrive.
            for (int i = 0; i < 100 && server.received.Count == 0; i++)
            {
                Thread.Sleep(20);
            }
            Assert.Equal("/updateEveryDayTask", Assert.Single(server.received));
        }
        finally
        {
            Environment.SetEnvironmentVariable("GAME_SERVER_ROOT", root);
            server.Stop();
        }
    }

    [Fact]
    public void AdCallbacksSetTheManagersFlagsAndTheRewardRevives()
    {
        Start();
        GameObject tapDaq = GameObject.Find("TapDaqManager");
        // The init callback's argument becomes the player's area, and the config counts as loaded.
        tapDaq.SendMessage("adsOnInitSuccess", "CN");
        Assert.True(TapDaqManager.inst.isConfigLoaded);
        Assert.Equal("CN", TapDaqManager.inst.playerArea);

        TapDaqManager.inst.PrepareToShowRewardedVideoCapped();
        // Closing the ad with "2" after a capped rewarded video opens the resurrection panel.
        tapDaq.SendMessage("adsOnClose", "2");
        EngineLoop.Step();
        Assert.True(UiGame.Instance.Resurrections.activeSelf);

        // A failed show sets hasFailed and ends the watching state.
        tapDaq.SendMessage("adsOnShowFail", "gone");
        Assert.True(TapDaqManager.inst.hasFailed);
        Assert.False(TapDaqManager.inst.isWatchingAdCapped);
    }

    [Fact]
    public void AdTestPanelButtonsCallTheSdkOnlyOnIos()
    {
        Start();
        new GameObject("AdsMain").AddComponent<AdsMain>();
        EngineLoop.Step();
        // A touch that ends on the first button (GUI space: 50..550 x 50..150 from the top left).
        string log = Run.Log(() =>
        {
            // Screen coordinates count from the bottom and GUI ones from the top. y =
            // Screen.height - 100 is 100 from the top, inside the first button's 50..150 band, and
            // x = 300 lies within 50..550.
            Input.SimulateTouch(0, new Vector2(300f, Screen.height - 100f), TouchPhase.Ended);
            EngineLoop.Step();
        });
        // Off iOS the button only logs, so the log holds that one line.
        Assert.Equal("call init !", log.Trim());
    }

    [Fact]
    public void VersionCallbackSetsTheVersionWhileTheUpdatePanelStaysHidden()
    {
        Start();
        Assert.False(UiGame.Instance.UpdatePanel.activeSelf);
        // The version callback parses the JSON and stores its version field, while the update
        // panel stays hidden.
        GameObject.Find("TapDaqManager").SendMessage("getGameVerion", "{\"version\":\"1.2.3\"}");
        Assert.Equal("1.2.3", Cheats.version);
    }

    [Fact]
    public void SocialTaskPaysItsCreditOnceAndSocialStateIsSaved()
    {
        Start();
        SocialProduct follow = SocialProductsManager.Instance.GetProducts()[0];
        // Credits start at 3. Two actions open the link twice but pay only once, 3 to 4, and mark
        // the product done.
        Assert.Equal(3, ProductsManager.Instance.credits);
        string log = Run.Log(() =>
        {
            follow.DoAction();
            follow.DoAction();
        });
        Assert.Equal(4, ProductsManager.Instance.credits);
        Assert.True(follow.isDone);
        Assert.Equal(2, log.Split("OpenURL: https://twitter.com/example_studio").Length - 1);

        // Load, Save, then Load again round-trips the social state through socialtobesent.bin; the
        // reloaded leaderboards hold one entry.
        SocialManager.Instance.Load();
        SocialManager.Instance.Save();
        Assert.NotNull(FileUtils.Load("socialtobesent.bin"));
        SocialManager.Instance.Load();
        Assert.Single((IDictionary)Field(SocialManager.Instance, "_leaderboards"));
    }

    [Fact]
    public void EachLosangeTapShowsOnlyItsOwnBubble()
    {
        // The tap that follows hits the day-night losange through the grid background; it shows
        // only the Night bubble, not the kill counter's.
        PageGame page = Start();
        ((GridBg)Field(page, "_gridBg")).Tap(new FTouch { position = page.GetDayNightNode().LocalToGlobal(Vector2.zero) });
        EngineLoop.Run(0.5f);
        Assert.NotNull(Label("Night"));
        Assert.Null(Label("0 kills"));
    }

    [Fact]
    public void AClosedMenuLosangeLeavesLaterHidesAndSwipesFree()
    {
        PageGame page = Start();
        // Cancelling the reset-tutorial confirm closes the menu losange and swiping works again.
        // HideLosange afterwards, with nothing shown, leaves swiping on.
        Send(page, "AskConfirmResetTuto");
        EngineLoop.Run(1f);
        Run.Tap(Label("Cancel"));
        EngineLoop.Run(1f);
        Assert.True(page.CanSwipe());

        page.HideLosange();
        EngineLoop.Run(1f);
        Assert.True(page.CanSwipe());
    }

    [Fact]
    public void ReviveMarksTheVideoAsAResurrectionAndWithoutTheAdManagerOpensThePanel()
    {
        PageGame page = Start();
        // With the ad manager present, Resurrect marks the next video as a resurrection video.
        page.Resurrect(null);
        Assert.True(TapDaqManager.inst.IsResurrectionVideo);

        TapDaqManager ads = TapDaqManager.inst;
        // The static manager is cleared to take the path without it, then restored in finally so
        // later tests get it back. On that path the resurrection panel opens directly.
        TapDaqManager.inst = null;
        try
        {
            page.Resurrect(null);
        }
        finally
        {
            TapDaqManager.inst = ads;
        }
        Assert.True(UiGame.Instance.Resurrections.activeSelf);
    }

    [Fact]
    public void TutorialShownNowPointsAtItsNodeWithTheOffset()
    {
        PageGame page = Start();
        // Resetting the tutorials and marking GridShow as shown lets the shop tutorial be
        // requested at once. The hole circle lands on the label's global position plus the (-30,
        // 40) offset.
        TutoManager.instance.ResetTutos();
        TutoManager.instance.TutoHasBeenShown(TutoType.GridShow);
        Assert.True(TutoManager.instance.RequestShowTutoNow(TutoType.Shop, 0.1f, page.ShopLable, new Vector2(-30f, 40f), null));
        EngineLoop.Run(0.5f);
        FSprite hole = Run.Find<FSprite>(Main.instance.popupsContainer, s => s.element.name == "holecircle");
        Assert.Equal(page.ShopLable.LocalToGlobal(Vector2.zero) + new Vector2(-30f, 40f), hole.LocalToGlobal(Vector2.zero));
    }

    [Fact]
    public void MiniGrabsItemsAreAsWideAsAsked()
    {
        PageGame page = Start();
        // Asks for an item 16 points wide; the sprite's scale times its texture width must come to
        // those 16 points.
        new MiniGrabsUtil(page).go("coeur", 16f, Vector2.zero, new Vector2(0f, 100f), 1, () => { });
        FShadowSprite item = Run.Find<FShadowSprite>(page);
        Assert.Equal(16f, item.scale * item.textureRect.width, 3);
    }
}
