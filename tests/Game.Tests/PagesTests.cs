// Tests of the other pages and the rest of the tree, through the game as the host starts it
// (GameStart): Main's navigations, the title, stats, credits, QR code and test pages, popups and
// info, PageGame's unwired handlers, the tip widgets, the ad and channel callbacks, the social
// state; then the rules those rest on.
namespace Game.Tests;

using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Assert = Xunit.Assert;

public class PagesTests : IDisposable
{
    // The data folder and the game's singletons, isolated as the play path's tests do.
    private readonly PlayPathTests _isolation = new PlayPathTests();

    // The popup managers are singletons too: what a test leaves open is closed.
    public void Dispose()
    {
        if (Futile.instance != null)
        {
            while (PopupManager.Instance.IsAPopupDisplayed())
            {
                PopupManager.Instance.HideTopPopup();
            }
            ContextualPopupManager.Instance.Hide();
        }
        _isolation.Dispose();
    }

    private static Page CurrentPage
    {
        get { return Main.instance.currentPage; }
    }

    // The host's start and first commands: the screen, the scene, upgrade mode, the name prompt
    // cancelled, the loading bar through and the first tutorial bubble closed.
    private static PageGame Start()
    {
        Screen.SetResolution(720, 1280, false);
        // A new launch logs in again (the session data comes with the log-in).
        PlayfabManager.playFabId = null;
        GameStart.Create();
        EngineLoop.Step();
        Click("Sheng");
        EngineLoop.Run(5f);
        Click("CancelBtn");
        ContextualPopupManager.Instance.Hide();
        EngineLoop.Run(0.5f);
        return (PageGame)CurrentPage;
    }

    private static void Click(string name)
    {
        Array.FindLast(UnityEngine.Object.FindObjectsOfType<Button>(), b => b.gameObject.name == name).onClick.Invoke();
        EngineLoop.Step();
    }

    // What the host's send does with a handler nothing wires: called by name, whatever its access.
    private static void Send(object target, string method, params object[] args)
    {
        target.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, args);
        EngineLoop.Step();
    }

    private static object Field(object target, string name)
    {
        return target.GetType().GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
    }

    private static PageTest EnterTestPage(PageGame page)
    {
        Send(page, "HandlePageTest", (FSliceButton)null);
        EngineLoop.Run(1f);
        return Assert.IsType<PageTest>(CurrentPage);
    }

    private static FLabel Label(string text)
    {
        return PlayPathTests.Find<FLabel>(Futile.stage, l => l.text == text);
    }

    private static void TapOn(FNode node)
    {
        PlayPathTests.Tap(node.LocalToGlobal(Vector2.zero));
    }

    // A touch that begins, moves and ends, a frame each (stage points).
    private static void Drag(Vector2 from, Vector2 to)
    {
        Touch(from, TouchPhase.Began);
        Touch(to, TouchPhase.Moved);
        Touch(to, TouchPhase.Ended);
    }

    private static void Touch(Vector2 point, TouchPhase phase)
    {
        Input.SimulateTouch(0, new Vector2((point.x + Futile.screen.halfWidth) * Futile.displayScale, (point.y + Futile.screen.halfHeight) * Futile.displayScale), phase);
        EngineLoop.Step();
    }

    private static string Log(Action action)
    {
        StringWriter output = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    [Fact]
    public void MainNavigationsFadeToTheirPages()
    {
        Start();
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
    public void PushedPageIsPoppedBackWithItsState()
    {
        PageGame page = Start();
        Send(page, "HandleGoCredits", (FSliceButton)null);
        EngineLoop.Run(0.5f);
        Assert.IsType<PageCredits>(CurrentPage);

        GameObject.Find("Main").SendMessage("PopFade");
        EngineLoop.Run(0.5f);
        Assert.Same(page, CurrentPage);
        Assert.False(page.exiting);
    }

    [Fact]
    public void DoorClosesOverThePageSwapAndOpensOnTheNewPage()
    {
        PageGame page = Start();
        Main.instance.DoorToPage(PageType.PageStats, false);
        EngineLoop.Run(0.3f);
        Assert.NotNull(PlayPathTests.Find<FDoor>(Futile.stage));
        Assert.Same(page, CurrentPage);

        EngineLoop.Run(3f);
        Assert.IsType<PageStats>(CurrentPage);
        Assert.Null(PlayPathTests.Find<FDoor>(Futile.stage));
    }

    [Fact]
    public void QrCodePageShowsTheCodeGenerateQRCodeMakes()
    {
        Start();
        string log = Log(() =>
        {
            GameObject.Find("Main").SendMessage("ShowErWeiMa");
            EngineLoop.Run(1f);
        });
        Assert.IsType<PageShop>(CurrentPage);
        Assert.Contains("http://www.baidu.com", log);
        FSprite code = PlayPathTests.Find<FSprite>(Futile.stage, s => s.element.name == "qrcode");
        Assert.Same(GameObject.Find("GenerateQRCode").GetComponent<GenerateQRCode>()._texture, code.element.atlas.texture);
        // As big as the 360-point width allows, less the side margins.
        Assert.Equal(340f, code.textureRect.width * code.scale, 2);

        // Not pushed: Back stays, as on the stats page; leaving takes the generator away.
        TapOn(Label("Back"));
        EngineLoop.Run(1f);
        Assert.IsType<PageShop>(CurrentPage);
        Main.instance.ShowStats();
        EngineLoop.Run(1f);
        Assert.Null(GameObject.Find("GenerateQRCode"));
    }

    [Fact]
    public void TitleTakesAKeyOnlyOnceItsLogoAnimates()
    {
        Start();
        Main.instance.ShowTitle();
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

        string log = Log(() => TapOn(Label("Share")));
        Assert.Contains("ShareScreenshotWithText: My BoneSwiper stats", log);
    }

    [Fact]
    public void NavBackReturnsOnlyToAPageThatPushed()
    {
        PageGame page = Start();
        Send(page, "HandleGoCredits", (FSliceButton)null);
        EngineLoop.Run(0.5f);
        TapOn(Label("Back"));
        EngineLoop.Run(0.5f);
        Assert.Same(page, CurrentPage);

        Main.instance.ShowStats();
        EngineLoop.Run(1f);
        Page stats = CurrentPage;
        TapOn(Label("Back"));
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

        Input.SimulateKeyDown(KeyCode.Escape);
        EngineLoop.Step();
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
        Drag(new Vector2(100f, -150f), new Vector2(100f, 150f));

        string log = Log(() =>
        {
            TapOn(Label("Twitter"));
            TapOn(Label("Email"));
        });
        Assert.Contains("OpenURL: https://twitter.com/example_studio", log);
        Assert.Contains("OpenURL: mailto:contact@studio.example", log);
    }

    [Fact]
    public void TestPageTapsCycleTheEffectsAndBackLeaves()
    {
        PageTest test = EnterTestPage(Start());
        PlayPathTests.Tap(new Vector2(90f, -160f));
        WaveExploPostProcessing wave = Futile.instance.GetComponent<WaveExploPostProcessing>();
        Assert.Equal(0.75f, wave.centerX, 2);
        Assert.Equal(0.25f, wave.centerY, 2);
        PlayPathTests.Tap(Vector2.zero);
        Assert.NotNull(Futile.instance.GetComponent<ImpactPostProcessing>());
        PlayPathTests.Tap(Vector2.zero);
        Assert.NotNull(Futile.instance.GetComponent<DistortionPostProcessing>());

        TapOn(Label("BACK"));
        EngineLoop.Run(1f);
        Assert.IsType<PageTitle>(CurrentPage);
    }

    [Fact]
    public void ScrollButtonOpensItsPopupAndHandsADragToItsScroll()
    {
        PageTest test = EnterTestPage(Start());
        Send(test, "TestFScrollContainer");
        FScrollContainer scroll = PlayPathTests.Find<FScrollContainer>(test);
        FScrollButton button = PlayPathTests.Find<FScrollButton>(test);

        Vector2 at = button.LocalToGlobal(Vector2.zero);
        Drag(at, at + new Vector2(0f, 40f));
        EngineLoop.Run(0.5f);
        Assert.False(PopupManager.Instance.IsAPopupDisplayed());
        // Dropped by the scroll, it settles on a magnet.
        Assert.Equal(100f, Mathf.Abs(scroll.contentContainer.y), 1);

        TapOn(button);
        EngineLoop.Run(0.5f);
        Assert.True(PopupManager.Instance.IsAPopupDisplayed());
        Assert.NotNull(Label("TOTO"));
    }

    [Fact]
    public void InfoStackAndInfoStripShowThenGo()
    {
        PageGame page = Start();
        Assert.True(page.ShowInfoStack("Hello"));
        EngineLoop.Run(0.5f);
        Assert.NotNull(Label("Hello"));
        EngineLoop.Run(5f);
        Assert.Null(Label("Hello"));

        PageTest test = EnterTestPage(page);
        Send(test, "TestFInfo");
        EngineLoop.Run(0.5f);
        Assert.NotNull(Label("Full lives!"));
        EngineLoop.Run(5f);
        Assert.Null(Label("Full lives!"));
    }

    [Fact]
    public void DayAndKillsBubbleTellsTheBestScore()
    {
        PageGame page = Start();
        ((GridBg)Field(page, "_gridBg")).Tap(default(FTouch));
        EngineLoop.Run(0.5f);
        Assert.NotNull(Label("0 kills"));
        Assert.NotNull(PlayPathTests.Find<FLabel>(Futile.stage, l => l.text.Contains("best score")));
    }

    [Fact]
    public void RestartAsksThenStartsANewRun()
    {
        PageGame page = Start();
        // One of two opposite swipes moves the hero: a turn is played.
        Input.SimulateKeyDown(KeyCode.LeftArrow);
        EngineLoop.Run(1f);
        Input.SimulateKeyDown(KeyCode.RightArrow);
        EngineLoop.Run(1f);
        Assert.True(GenericProgressData.Instance.currentGameSession.turns > 1);

        page.HandleRestart(null);
        EngineLoop.Run(1f);
        // A tutorial the turns brought up would take the tap.
        ContextualPopupManager.Instance.Hide();
        TapOn(Label("Restart"));
        EngineLoop.Run(2f);
        Assert.NotSame(page, CurrentPage);
        Assert.Equal(1, GenericProgressData.Instance.currentGameSession.turns);
    }

    [Fact]
    public void ResetTutoAsksThenShowsTheFirstTutorialAgain()
    {
        PageGame page = Start();
        Send(page, "HandleResetTuto", (FSliceButton)null);
        EngineLoop.Run(1f);
        Assert.False(ContextualPopupManager.Instance.IsABubbleDisplayed());

        TapOn(Label("Reset tuto"));
        EngineLoop.Run(1f);
        Assert.True(ContextualPopupManager.Instance.IsABubbleDisplayed());
        Assert.NotNull(Label("欢迎您,勇士！"));
    }

    [Fact]
    public void RotationLockTogglesAndShakesTheStage()
    {
        PageGame page = Start();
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
        Send(page, "GameEnd");
        EngineLoop.Run(1f);
        Assert.NotNull(Label("复活"));
        Assert.NotNull(Label("挑战模式"));
        Assert.NotNull(Label("重新开始"));

        page.isResurrection(null);
        Assert.True(TapDaqManager.inst.isWatchingAdCapped);
    }

    [Fact]
    public void TwoPlayerRestartBringsTwoHeroes()
    {
        PageGame page = Start();
        Send(page, "HandleConfirmRestart2P", (FSliceButton)null);
        EngineLoop.Run(3f);
        Assert.True(GenericProgressData.Instance.currentGameSession.is2PMode());
        Assert.Equal(2, ((IList)Field(((PageGame)CurrentPage).Grid, "_heroTiles")).Count);
    }

    [Fact]
    public void TipWidgetsShowAndCloseThemselves()
    {
        Start();
        GameObject.Find("TipsPanelText").SendMessage("ShowText", "奖励银两5");
        Text tips = UiGame.Instance.TipsPanelText.GetComponent<PublicTips>().TipsText;
        Assert.True(tips.gameObject.activeSelf);
        Assert.Equal("奖励银两5", tips.text);
        EngineLoop.Run(4.1f);
        Assert.False(tips.gameObject.activeSelf);

        UiGame.Instance.ImageText.SetActive(true);
        Click("Button");
        Assert.False(UiGame.Instance.ImageText.activeSelf);

        GameObject closer = new GameObject("CloseBtn", typeof(CloseBtn));
        closer.SendMessage("closeBtn");
        EngineLoop.Step();
        Assert.True(closer == null);
    }

    [Fact]
    public void ChannelCallsLeaveTheServerAloneForAPlayerOffTheChannel()
    {
        GameServer server = GameServer.Start();
        string root = Environment.GetEnvironmentVariable("GAME_SERVER_ROOT");
        Environment.SetEnvironmentVariable("GAME_SERVER_ROOT", server.Root);
        try
        {
            Start();
            GameObject tapDaq = GameObject.Find("TapDaqManager");
            tapDaq.SendMessage("startGetEnjoy");
            GameObject.Find("Main").SendMessage("Quan");
            TapDaqManager.inst.PrepareToShowRewardedVideoCapped();
            tapDaq.SendMessage("adsOnClose", "2");
            TapDaqManager.inst.buyGameItemUseCoupons(1, 10);
            Assert.Equal(3, UiGame.Instance.NumSilve);
            Assert.Empty(server.received);

            // The every-day task has the opposite gate: it is sent.
            TapDaqManager.inst.updateEveryDayTask("5");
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
        tapDaq.SendMessage("adsOnInitSuccess", "CN");
        Assert.True(TapDaqManager.inst.isConfigLoaded);
        Assert.Equal("CN", TapDaqManager.inst.playerArea);

        TapDaqManager.inst.PrepareToShowRewardedVideoCapped();
        tapDaq.SendMessage("adsOnClose", "2");
        EngineLoop.Step();
        Assert.True(UiGame.Instance.Resurrections.activeSelf);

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
        string log = Log(() =>
        {
            Input.SimulateTouch(0, new Vector2(300f, Screen.height - 100f), TouchPhase.Ended);
            EngineLoop.Step();
        });
        Assert.Equal("call init !", log.Trim());
    }

    [Fact]
    public void VersionCallbackSetsTheVersionWhileTheUpdatePanelStaysHidden()
    {
        Start();
        Assert.False(UiGame.Instance.UpdatePanel.activeSelf);
        GameObject.Find("TapDaqManager").SendMessage("getGameVerion", "{\"version\":\"1.2.3\"}");
        Assert.Equal("1.2.3", Cheats.version);
    }

    [Fact]
    public void SocialTaskPaysItsCreditOnceAndSocialStateIsSaved()
    {
        Start();
        SocialProduct follow = SocialProductsManager.Instance.GetProducts()[0];
        Assert.Equal(3, ProductsManager.Instance.credits);
        string log = Log(() =>
        {
            follow.DoAction();
            follow.DoAction();
        });
        Assert.Equal(4, ProductsManager.Instance.credits);
        Assert.True(follow.isDone);
        Assert.Equal(2, log.Split("OpenURL: https://twitter.com/example_studio").Length - 1);

        SocialManager.Instance.Load();
        SocialManager.Instance.Save();
        Assert.NotNull(FileUtils.Load("socialtobesent.bin"));
        SocialManager.Instance.Load();
        Assert.Single((IDictionary)Field(SocialManager.Instance, "_leaderboards"));
    }

    [Fact]
    public void TimerCountsDownToZeroAndStops()
    {
        PageTest test = EnterTestPage(Start());
        Send(test, "TestFTimer");
        FTimer timer = PlayPathTests.Find<FTimer>(test);
        Assert.Equal("0:11", timer.text);
        EngineLoop.Run(2f);
        Assert.Equal("0:09", timer.text);
        EngineLoop.Run(10f);
        Assert.Equal("0:00", timer.text);
        Assert.Equal(0f, timer.seconds);
    }

    [Fact]
    public void PolygonAdjustedVerticesTakeTheScaleAndRotation()
    {
        PageTest test = EnterTestPage(Start());
        Send(test, "TestWTPolygons");
        WTPolygonSprite poly = PlayPathTests.Find<WTPolygonSprite>(Futile.stage, p => p.rotation == 143f);
        Vector2 vertex = poly.polygonData.polygonVertices[1];
        Vector2 adjusted = poly.GetAdjustedPolygonData().polygonVertices[1];
        // Scaled (2, 0.5), then turned 143 degrees clockwise, as Futile turns nodes.
        float radians = 143f * Mathf.PI / 180f;
        Vector2 scaled = new Vector2(vertex.x * 2f, vertex.y * 0.5f);
        Assert.Equal(scaled.x * Mathf.Cos(radians) + scaled.y * Mathf.Sin(radians), adjusted.x, 3);
        Assert.Equal(-scaled.x * Mathf.Sin(radians) + scaled.y * Mathf.Cos(radians), adjusted.y, 3);
    }

    [Fact]
    public void SunRaysSpreadEvenlyAndTakeTheirNewLengthInTheirTime()
    {
        Start();
        FSunRaysBouquet bouquet = new FSunRaysBouquet(4, 10f, 6f, 0f, 100f, 0f, Color.white, new Color(0f, 0f, 0f, 0f));
        Futile.stage.AddChild(bouquet);
        Assert.Equal(new[] { 0f, 90f, 180f, 270f }, Rays(bouquet).ConvertAll(r => r.rotation));
        Assert.All(Rays(bouquet), r => Assert.Equal(100f, r.lenght));

        bouquet.SetLength(50f, 0f, 0.5f, 0f);
        EngineLoop.Run(0.2f);
        Assert.True(PlayPathTests.Find<WTPolygonSprite>(bouquet).scaleX > 50f);
        EngineLoop.Run(0.4f);
        Assert.Equal(50f, PlayPathTests.Find<WTPolygonSprite>(bouquet).scaleX, 2);
    }

    private static List<FSunRay> Rays(FSunRaysBouquet bouquet)
    {
        List<FSunRay> rays = new List<FSunRay>();
        for (int i = 0; i < bouquet.GetChildCount(); i++)
        {
            rays.Add((FSunRay)bouquet.GetChildAt(i));
        }
        return rays;
    }
}
