// Stands in for the game's HTTP server (not rebuilt): listens on loopback and answers the paths of
// UIURLDefs and TapDaqManager in the reply form HttpManager parses ({"ec":0,"data":"<json>"}),
// from what the requests send. Coupons are never granted here: a device holds only the coupons,
// item prices and lottery wins that a caller of GetAccount/itemPrices sets.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using Newtonsoft.Json;

public class GameServer
{
    public class Account
    {
        public int enjoyId;
        public int isActivate;
        public double unusedCoupons;
        public double couponsToWin;
        public int minutesPlayed;
    }

    // Coupons each itemId costs at /buyGameItem.
    public readonly Dictionary<int, double> itemPrices = new Dictionary<int, double>();
    // Path of every request received, in order.
    public readonly List<string> received = new List<string>();
    private readonly Dictionary<string, Account> _accounts = new Dictionary<string, Account>();
    private readonly HttpListener _listener = new HttpListener();

    // "http://127.0.0.1:<port>", for GAME_SERVER_ROOT.
    public string Root { get; private set; }

    public static GameServer Start()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        GameServer server = new GameServer();
        server.Root = "http://127.0.0.1:" + port;
        server._listener.Prefixes.Add(server.Root + "/");
        server._listener.Start();
        Task.Run(server.Serve);
        return server;
    }

    public void Stop()
    {
        _listener.Close();
    }

    public Account GetAccount(string deviceId)
    {
        lock (_accounts)
        {
            Account account;
            if (!_accounts.TryGetValue(deviceId, out account))
            {
                account = new Account { enjoyId = _accounts.Count + 1 };
                _accounts[deviceId] = account;
            }
            return account;
        }
    }

    private async Task Serve()
    {
        while (_listener.IsListening)
        {
            HttpListenerContext context;
            try
            {
                context = await _listener.GetContextAsync();
            }
            catch (Exception)
            {
                return;
            }
            string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
            string reply = null;
            context.Response.StatusCode = 404;
            try
            {
                reply = Answer(context.Request.Url.AbsolutePath, HttpUtility.ParseQueryString(body));
                if (reply != null)
                {
                    context.Response.StatusCode = 200;
                }
            }
            catch (Exception)
            {
                // A field missing or not a number.
                context.Response.StatusCode = 400;
            }
            byte[] bytes = Encoding.UTF8.GetBytes(reply ?? string.Empty);
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }

    private string Answer(string path, NameValueCollection form)
    {
        lock (_accounts)
        {
            received.Add(path);
            Account account = GetAccount(form["deviceId"] ?? string.Empty);
            switch (path)
            {
                case "/game/login":
                    return Reply(0, new { account.enjoyId, gid = int.Parse(form["gameId"]), account.isActivate, account.unusedCoupons, sumAward = 0 });
                case "/buyGameItem":
                    double price;
                    if (!itemPrices.TryGetValue(int.Parse(form["itemId"]), out price) || account.unusedCoupons < price)
                    {
                        return Reply(1, null);
                    }
                    account.unusedCoupons -= price;
                    return Reply(0, new { account.unusedCoupons });
                case "/randomCoupons":
                    double won = account.couponsToWin;
                    account.couponsToWin = 0;
                    account.unusedCoupons += won;
                    return Reply(0, new { get_coupons = won });
                case "/updateEveryDayTask":
                    account.minutesPlayed = int.Parse(form["time"]);
                    return Reply(0, null);
                case "/ads/view":
                    return Reply(0, null);
            }
            return null;
        }
    }

    // data travels as a JSON string, as PlayfabManager.DecodeString reads it (its plain form).
    private static string Reply(int ec, object data)
    {
        if (data == null)
        {
            return JsonConvert.SerializeObject(new { ec });
        }
        return JsonConvert.SerializeObject(new { ec, data = JsonConvert.SerializeObject(data) });
    }
}
