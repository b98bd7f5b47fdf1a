// Tests of the game's services in the game launched as the host launches it (Run), at its name
// prompt: the scene's HttpManager against the server stand-in, FileUtils through PlayfabManager
// and the cloud stand-in.
namespace Game.Tests;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using LitJson;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;
using Assert = Xunit.Assert;

public class ServicesTests : IDisposable
{
    private readonly GameServer _server;
    private readonly string _dir;

    /// <summary>
    /// The server is started and its root is put in the environment before the launch, so the game
    /// launched here sends its requests to this server. Dispose undoes these steps in reverse
    /// order.
    /// </summary>
    public ServicesTests()
    {
        _server = GameServer.Start();
        Environment.SetEnvironmentVariable("GAME_SERVER_ROOT", _server.Root);
        _dir = Run.Launch();
    }

    public void Dispose()
    {
        Run.End(_dir);
        _server.Stop();
        Environment.SetEnvironmentVariable("GAME_SERVER_ROOT", null);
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
        // The final check turns a timeout into a test failure rather than a silent pass.
        Assert.True(done());
    }

    private int Received()
    {
        // The count is read under a lock on the list itself, because requests can arrive while the
        // test thread polls.
        lock (_server.received)
        {
            return _server.received.Count;
        }
    }

    private static Dictionary<string, string> Fields(string deviceId)
    {
        // These are the form fields every background request here carries. gameId and time are
        // fixed, so only the device id varies.
        return new Dictionary<string, string> { { "deviceId", deviceId }, { "gameId", "1" }, { "time", "5" } };
    }

    [Fact]
    public void HttpManagerSendsAtMostThreeAtOnceAndTheRestWhenOneFinishes()
    {
        HttpManager manager = HttpManager.Instance;
        List<int> done = new List<int>();
        for (int i = 1; i <= 4; i++)
        {
            int n = i;
            // Each closure captures its own copy n, so the callbacks record 1 to 4 rather than the
            // loop variable's final value of 5.
            manager.SendInBackground(UIURLDefs.updateEveryDayTask, "post", Fields("d"), json => done.Add(n));
        }
        DateTime end = DateTime.Now.AddSeconds(10);
        // This waits on the server's count, not on frames: the requests go out without any
        // EngineLoop.Step.
        while (Received() < 3 && DateTime.Now < end)
        {
            Thread.Sleep(5);
        }
        // The extra 300 ms gives a fourth request time to arrive, so a count of exactly 3 shows
        // that the limit held.
        Thread.Sleep(300);
        // No frame has run, so no reply was handled and the fourth still waits.
        Assert.Equal(3, Received());
        // Stepping frames hands the replies to their callbacks. A finished request frees a slot
        // for the fourth, so the server ends with 4 received.
        StepUntil(() => done.Count == 4);
        Assert.Equal(4, Received());
    }

    [Fact]
    public void AbortedRequestsNeverCallBackAndTheWaitingOneStillGoes()
    {
        HttpManager manager = HttpManager.Instance;
        List<int> done = new List<int>();
        List<int> ids = new List<int>();
        for (int i = 0; i < 4; i++)
        {
            int n = i;
            // SendInBackground returns an id that AbortRequestById accepts. The failure and
            // system-failure callbacks record -1 and -2, so any routing to them would show in
            // done.
            ids.Add(manager.SendInBackground(UIURLDefs.updateEveryDayTask, "post", Fields("d"), json => done.Add(n), ec => done.Add(-1), ec => done.Add(-2)));
        }
        // Aborting the second request succeeds, while an id that was never handed out gives false.
        Assert.True(manager.AbortRequestById(ids[1]));
        Assert.False(manager.AbortRequestById(999));
        // Three callbacks arrive; the 30 further frames show that the aborted request never calls
        // back and that neither failure path ran.
        StepUntil(() => done.Count == 3);
        for (int i = 0; i < 30; i++)
        {
            EngineLoop.Step();
        }
        // The list is sorted because the replies may finish in any order.
        done.Sort();
        Assert.Equal(new List<int> { 0, 2, 3 }, done);

        done.Clear();
        manager.SendInBackground(UIURLDefs.updateEveryDayTask, "post", Fields("d"), json => done.Add(0));
        manager.SendInBackground(UIURLDefs.updateEveryDayTask, "post", Fields("d"), json => done.Add(1));
        // AbortAll drops both requests before any frame runs. The sleep and the frames then give
        // any late reply its chance to reach done.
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
        HttpManager manager = HttpManager.Instance;
        // Item 7 costs 5 and the account holds 8 coupons. The first buy leaves 3, which ToJson
        // writes as 3.0, and the second lacks coupons and fails with code 1.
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
        // An unknown path gets the server's 404, which goes to the system-failure callback as the
        // HTTP status.
        manager.Send("/nothing", "post", buy, succ, fail, sysFail);
        StepUntil(() => results.Count == 3);
        // With the server stopped the next request cannot connect, which gives system failure -1.
        _server.Stop();
        manager.Send(UIURLDefs.BuyGameItem, "post", buy, succ, fail, sysFail);
        StepUntil(() => results.Count == 4);

        Assert.Equal(new List<string> { "succ 3.0", "fail 1", "sysFail 404", "sysFail -1" }, results);
    }

    [Fact]
    public void FileUtilsSavesLocallyAndToTheCloudThroughPlayfabManager()
    {
        byte[] bytes = { 1, 2, 3 };
        // Passing true also stores the bytes in CloudService, as Base64 under the player's PlayFab
        // id.
        FileUtils.Save("gamesession0.data", bytes, true);
        Assert.Equal(bytes, FileUtils.Load("gamesession0.data"));
        Assert.Equal(Convert.ToBase64String(bytes), CloudService.GetUserData(PlayfabManager.playFabId, "gamesession0.data"));

        // Delete removes both copies: the file no longer exists, Load gives null, and the cloud
        // entry reads back empty.
        FileUtils.Delete("gamesession0.data");
        Assert.False(FileUtils.Exists("gamesession0.data"));
        Assert.Null(FileUtils.Load("gamesession0.data"));
        Assert.Equal(string.Empty, CloudService.GetUserData(PlayfabManager.playFabId, "gamesession0.data"));
    }

    [Fact]
    public void BinaryUtilsReadsBackWhatItSavedAndFallsBackToDefaults()
    {
        GenericProgressData data = GenericProgressData.Instance;
        data.playDuration = 12f;
        data.sessionId = 3;
        // Zeroing sessionId between Save and Load shows that the 3 comes back from the file.
        Assert.True(BinaryUtils.Save("progress.test", data));
        data.sessionId = 0;
        Assert.True(BinaryUtils.Load("progress.test", data));
        Assert.Equal(3, data.sessionId);
        Assert.Equal(12f, data.playDuration);

        // Cut short: the read fails and what was read in part is dropped for the defaults.
        FileUtils.Save("progress.test", new byte[] { 1, 0, 0, 0, 0, 0 }, false);
        Assert.False(BinaryUtils.Load("progress.test", data));
        Assert.Equal(0, data.sessionId);
        Assert.Equal(0f, data.playDuration);

        data.sessionId = 5;
        // A missing file is not treated as an error: Load returns true but still resets sessionId
        // from 5 to 0.
        Assert.True(BinaryUtils.Load("missing.test", data));
        Assert.Equal(0, data.sessionId);
    }

    [Fact]
    public void HttpManagerSendsGetsAndFailsARequestWhoseReplyItCannotRead()
    {
        HttpManager manager = HttpManager.Instance;
        List<string> results = new List<string>();
        // A GET with no form fields reaches the server and succeeds.
        manager.Send("/ads/view", "get", null, json => results.Add("succ"), ec => results.Add("fail " + ec), ec => results.Add("sysFail " + ec));
        StepUntil(() => results.Count == 1);

        // A reply of 200 that is not the server's JSON, three times: each frees its slot.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        // Starting a listener on port 0 lets the system pick a free port. It is stopped at once so
        // that HttpListener can take that port.
        probe.Start();
        string root = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        HttpListener bad = new HttpListener();
        bad.Prefixes.Add(root + "/");
        bad.Start();
        // Every request gets status 200 and a one-byte body that the manager cannot read as JSON.
        // GetContext throws once the listener closes, which ends the loop.
        Task.Run(() =>
        {
            while (bad.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = bad.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                context.Response.StatusCode = 200;
                context.Response.OutputStream.Write(new byte[] { (byte)'<' }, 0, 1);
                context.Response.Close();
            }
        });
        Environment.SetEnvironmentVariable("GAME_SERVER_ROOT", root);
        // Relaunching in the same folder after changing the root means the manager fetched next
        // sends its requests to the listener above.
        Run.Launch(_dir);
        manager = HttpManager.Instance;
        for (int i = 0; i < 4; i++)
        {
            manager.SendInBackground(UIURLDefs.updateEveryDayTask, "post", Fields("d"), json => results.Add("succ"), ec => results.Add("fail " + ec), ec => results.Add("sysFail " + ec));
        }
        // The first result is the earlier GET. The four unreadable replies each give -3, and since
        // the fourth request only goes out once a slot frees, its result shows that each failure
        // freed its slot.
        StepUntil(() => results.Count == 5);
        bad.Close();

        Assert.Equal(new List<string> { "succ", "sysFail -3", "sysFail -3", "sysFail -3", "sysFail -3" }, results);
    }

    [Fact]
    public void GameSessionJsonWritesItsDurationWithAPointWhateverTheCulture()
    {
        CultureInfo culture = CultureInfo.CurrentCulture;
        // This copy of the invariant culture uses a comma separator, so a culture-bound number
        // format would write 300,5.
        CultureInfo comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
        comma.NumberFormat.NumberDecimalSeparator = ",";
        CultureInfo.CurrentCulture = comma;
        try
        {
            GameSessionData session = new GameSessionData(7);
            session.startingPlayDuration = 900f;
            session.endingPlayDuration = 1200.5f;
            // durationSeconds is the ending duration minus the starting one: 1200.5 - 900 = 300.5.
            Assert.Equal(300.5, (double)JObject.Parse(session.ToJson())["durationSeconds"]);
        }
        finally
        {
            // The culture is restored in finally so a failed assertion cannot leave the comma
            // culture on the thread for later tests.
            CultureInfo.CurrentCulture = culture;
        }
    }
}
