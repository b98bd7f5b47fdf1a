// Tests of the game's services: HttpManager against the server stand-in, FileUtils and the
// player's saves through PlayfabManager and the cloud stand-in, the ranking and shop panels, the QR demo.
namespace Game.Tests;

using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Assert = Xunit.Assert;

public class ServicesTests : IDisposable
{
    private readonly GameServer _server;
    private readonly string _dataDir;

    public ServicesTests()
    {
        EngineLoop.Reset();
        _dataDir = Path.Combine(Path.GetTempPath(), "services-tests-" + Guid.NewGuid().ToString("N"));
        Application.persistentDataPath = _dataDir;
        PlayfabManager.playFabId = null;
        _server = GameServer.Start();
        Environment.SetEnvironmentVariable("GAME_SERVER_ROOT", _server.Root);
    }

    public void Dispose()
    {
        EngineLoop.Reset();
        _server.Stop();
        Environment.SetEnvironmentVariable("GAME_SERVER_ROOT", null);
        if (Directory.Exists(_dataDir))
        {
            Directory.Delete(_dataDir, true);
        }
    }

    private static HttpManager NewHttpManager()
    {
        HttpManager manager = new GameObject("http").AddComponent<HttpManager>();
        EngineLoop.Step();
        return manager;
    }

    // Steps frames (replies are handed to the frame loop) until done, for at most 10 s.
    private static void StepUntil(Func<bool> done)
    {
        DateTime end = DateTime.Now.AddSeconds(10);
        while (!done() && DateTime.Now < end)
        {
            EngineLoop.Step();
            Thread.Sleep(5);
        }
        Assert.True(done());
    }

    private int Received()
    {
        lock (_server.received)
        {
            return _server.received.Count;
        }
    }

    private static Dictionary<string, string> Fields(string deviceId)
    {
        return new Dictionary<string, string> { { "deviceId", deviceId }, { "gameId", "1" }, { "time", "5" } };
    }

    [Fact]
    public void HttpManagerSendsAtMostThreeAtOnceAndTheRestWhenOneFinishes()
    {
        HttpManager manager = NewHttpManager();
        List<int> done = new List<int>();
        for (int i = 1; i <= 4; i++)
        {
            int n = i;
            manager.SendInBackground(UIURLDefs.updateEveryDayTask, "post", Fields("d"), json => done.Add(n));
        }
        DateTime end = DateTime.Now.AddSeconds(10);
        while (Received() < 3 && DateTime.Now < end)
        {
            Thread.Sleep(5);
        }
        Thread.Sleep(300);
        // No frame has run, so no reply was handled and the fourth still waits.
        Assert.Equal(3, Received());
        StepUntil(() => done.Count == 4);
        Assert.Equal(4, Received());
    }

    [Fact]
    public void AbortedRequestsNeverCallBackAndTheWaitingOneStillGoes()
    {
        HttpManager manager = NewHttpManager();
        List<int> done = new List<int>();
        List<int> ids = new List<int>();
        for (int i = 0; i < 4; i++)
        {
            int n = i;
            ids.Add(manager.SendInBackground(UIURLDefs.updateEveryDayTask, "post", Fields("d"), json => done.Add(n), ec => done.Add(-1), ec => done.Add(-2)));
        }
        Assert.True(manager.AbortRequestById(ids[1]));
        Assert.False(manager.AbortRequestById(999));
        StepUntil(() => done.Count == 3);
        for (int i = 0; i < 30; i++)
        {
            EngineLoop.Step();
        }
        done.Sort();
        Assert.Equal(new List<int> { 0, 2, 3 }, done);

        done.Clear();
        manager.SendInBackground(UIURLDefs.updateEveryDayTask, "post", Fields("d"), json => done.Add(0));
        manager.SendInBackground(UIURLDefs.updateEveryDayTask, "post", Fields("d"), json => done.Add(1));
        manager.AbortAll();
        Thread.Sleep(300);
        for (int i = 0; i < 30; i++)
        {
            EngineLoop.Step();
        }
        Assert.Empty(done);
    }

    [Fact]
    public void HttpManagerRoutesSuccessFailureAndSystemFailure()
    {
        HttpManager manager = NewHttpManager();
        _server.itemPrices[7] = 5;
        _server.GetAccount("dev").unusedCoupons = 8;
        Dictionary<string, string> buy = new Dictionary<string, string> { { "deviceId", "dev" }, { "gameId", "1" }, { "enjoyId", "1" }, { "itemId", "7" } };
        List<string> results = new List<string>();
        Action<JsonData> succ = json => results.Add("succ " + json["unusedCoupons"].ToJson());
        Action<int> fail = ec => results.Add("fail " + ec);
        Action<int> sysFail = ec => results.Add("sysFail " + ec);

        manager.Send(UIURLDefs.BuyGameItem, "post", buy, succ, fail, sysFail);
        StepUntil(() => results.Count == 1);
        // Not enough coupons left for a second one.
        manager.Send(UIURLDefs.BuyGameItem, "post", buy, succ, fail, sysFail);
        StepUntil(() => results.Count == 2);
        manager.Send("/nothing", "post", buy, succ, fail, sysFail);
        StepUntil(() => results.Count == 3);
        _server.Stop();
        manager.Send(UIURLDefs.BuyGameItem, "post", buy, succ, fail, sysFail);
        StepUntil(() => results.Count == 4);

        Assert.Equal(new List<string> { "succ 3.0", "fail 1", "sysFail 404", "sysFail -1" }, results);
    }

    [Fact]
    public void TapDaqManagerReportsPlayTimeToTheServer()
    {
        NewHttpManager();
        TapDaqManager tap = new GameObject("tap").AddComponent<TapDaqManager>();
        PlayfabManager.deviceID = "dev";
        tap.updateEveryDayTask("10");
        StepUntil(() => _server.GetAccount("dev").minutesPlayed == 10);
    }

    [Fact]
    public void FileUtilsSavesLocallyAndToTheCloudThroughPlayfabManager()
    {
        PlayfabManager.Login(() => { }, true);
        byte[] bytes = { 1, 2, 3 };
        FileUtils.Save("gamesession0.data", bytes, true);
        Assert.Equal(bytes, FileUtils.Load("gamesession0.data"));
        Assert.Equal(Convert.ToBase64String(bytes), CloudService.GetUserData(PlayfabManager.playFabId, "gamesession0.data"));

        FileUtils.Delete("gamesession0.data");
        Assert.False(FileUtils.Exists("gamesession0.data"));
        Assert.Null(FileUtils.Load("gamesession0.data"));
        Assert.Equal(string.Empty, CloudService.GetUserData(PlayfabManager.playFabId, "gamesession0.data"));
    }

    [Fact]
    public void SavedPlayerIsWhatLoadPlayerReadsAndTheRankingShows()
    {
        Assert.Null(FileUtils.loadPlayer());
        PlayfabManager.Login(() => { }, false);
        Assert.False(PlayfabManager.HaveLoggedIn());
        PlayfabManager.Login(() => { }, true);
        Assert.True(PlayfabManager.HaveLoggedIn());
        Assert.Equal(600f, PlayfabManager.titleData.adsTime);

        Player player = new Player { NameText = "Lu", SilverSum = 340, Mode = false, Quan = 1.5 };
        PlayfabManager.SavePlayer(player);
        Player loaded = FileUtils.loadPlayer();
        Assert.Equal(("Lu", 340, false, 1.5), (loaded.NameText, loaded.SilverSum, loaded.Mode, loaded.Quan));

        PlayfabManager.SendUserStatistics(new Dictionary<string, int> { { "maxKills", 1 } });
        PlayfabManager.SendUserStatistics(new Dictionary<string, int> { { "maxKills", 1 } });
        Ui.panelRanking ranking = new GameObject("rangking").AddComponent<Ui.panelRanking>();
        ranking.scrollRect = new GameObject("list").AddComponent<ScrollRect>();
        ranking.scrollRect.content = new GameObject("content", typeof(RectTransform)).GetComponent<RectTransform>();
        ListItems item = new GameObject("row").AddComponent<ListItems>();
        item.PlayFabIdText = NewText("name", item);
        item.GradeNameText = NewText("grade", item);
        item.SilverSumText = NewText("silver", item);
        item.PositionText = NewText("position", item);
        item.MaxKillsText = NewText("kills", item);
        item.Sprite = new GameObject("icon", typeof(Image));
        item.Sprite.transform.SetParent(item.transform, false);
        ranking.itemPrefab = item.gameObject;
        ranking.TopTenRefresh();
        ListItems row = Assert.Single(ranking.scrollRect.content.GetComponentsInChildren<ListItems>());
        Assert.Equal(("Lu", "340", "2", true), (row.PlayFabIdText.text, row.SilverSumText.text, row.MaxKillsText.text, row.Sprite.activeSelf));
    }

    private static Text NewText(string name, Component parent = null)
    {
        Text text = new GameObject(name).AddComponent<Text>();
        if (parent != null)
        {
            text.transform.SetParent(parent.transform, false);
        }
        return text;
    }

    [Fact]
    public void ShopSellsPropsForTheirPriceTimesTheCountWhileTheSilverLasts()
    {
        // The game started as the scene would (the UI not woken), on the game page.
        Screen.SetResolution(960, 640, false);
        GameObject ui = new GameObject("UI");
        ui.SetActive(false);
        UiGame.Instance = ui.AddComponent<UiGame>();
        Player player = UiGame.Instance.player = new Player();
        new GameObject("TapDaq").AddComponent<TapDaqManager>();
        new GameObject("Main", typeof(Futile), typeof(Main));
        EngineLoop.Step();
        Main.instance.hasObtainSessionData = true;
        EngineLoop.Run(3f);
        ShopPanel shop = new GameObject("shop").AddComponent<ShopPanel>();
        shop.glodtext = NewText("glod");
        shop.CouText = NewText("cou");
        shop.NumText = NewText("num");
        shop.tipsText = NewText("tips").gameObject;
        PlayfabManager.shouldSave = false;

        // 100 silver: one blood defense (60) is bought, two reinforcements (2 x 50) are not.
        shop.OnClick(new GameObject("BloodDefenseBtn").AddComponent<Button>());
        Assert.Equal((40, 2, "成功购买1个辎重道具"), (player.SilverSum, player.PropAddBloodDefenseNum, shop.tipsText.GetComponent<Text>().text));
        Assert.True(PlayfabManager.shouldSave);
        shop.OnClick(new GameObject("AddBtn").AddComponent<Button>());
        shop.OnClick(new GameObject("AttackBtn").AddComponent<Button>());
        Assert.Equal((40, 0, "您的银两不够"), (player.SilverSum, player.PropAddAttackNum, shop.tipsText.GetComponent<Text>().text));
        EngineLoop.Step();
        Assert.Equal(("40", "2"), (shop.glodtext.text, shop.NumText.text));
        EngineLoop.Run(2f);
        Assert.False(shop.tipsText.activeSelf);
    }

    [Fact]
    public void QrCodeDemoReadsBackTheLinkItDrew()
    {
        TextWriter stdout = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            new GameObject("qr").AddComponent<GenerateQRCode>();
            EngineLoop.Step();
        }
        finally
        {
            Console.SetOut(stdout);
        }
        Assert.Equal("http://www.baidu.com", log.ToString().Trim());
    }
}
