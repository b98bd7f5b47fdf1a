using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The game's front to its sign-in and cloud service (CloudService): log-in by device id, the
/// title data, cloud copies of the saved files and of the player, statistics and the ranking.
/// Values that travel (HTTP fields and replies, the saved player) go through EncodeString and
/// come back through DecodeString.
/// </summary>
public static class PlayfabManager
{
    public class TitleData
    {
        public string seckey = string.Empty;
        public int gameId;
        public float adsTime;
        public int nums;
        public float rCoupTime;
    }

    public class GameVersion
    {
        public string version;
    }

    public class RankingEntry
    {
        public int position;
        public string playFabId;
        public Player player;
        public int maxKills;
    }

    public static string deviceID;
    public static string playFabId;
    public static bool forceUpdate;
    public static bool shouldSave;
    // Replaced by the service's title data at log-in.
    public static TitleData titleData = new TitleData();

    /// <summary>
    /// Made once and kept in the data folder, so it stays the same across launches.
    /// </summary>
    public static string GetDeviceId()
    {
        string path = Path.Combine(Application.persistentDataPath, "deviceid.txt");
        if (!File.Exists(path))
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(path, Guid.NewGuid().ToString("N"));
        }
        return File.ReadAllText(path);
    }

    public static bool HaveLoggedIn()
    {
        return playFabId != null;
    }

    /// <summary>
    /// createAccount makes an account for a device the service does not know yet. A log-in
    /// obtains the session data (title data), which Main waits for before it plays (Main.Load,
    /// Progressbar); UiGame, which logs in from its Awake before Main has started, holds that Main.
    /// </summary>
    public static void Login(Action callback, bool createAccount)
    {
        string id = CloudService.LoginWithDeviceId(GetDeviceId(), createAccount);
        if (id == null)
        {
            Debug.LogWarning("PlayfabManager: this device has no account");
            return;
        }
        playFabId = id;
        titleData = JsonConvert.DeserializeObject<TitleData>(CloudService.GetTitleData());
        if (UiGame.Instance != null)
        {
            UiGame.Instance.obj.GetComponent<Main>().hasObtainSessionData = true;
        }
        callback();
    }

    public static void Save(string value, string key)
    {
        CloudService.UpdateUserData(playFabId, key, value);
    }

    /// <summary>
    /// Writes the player where FileUtils.loadPlayer reads it (PlayerPrefs "player") and sends the
    /// same value to the cloud.
    /// </summary>
    public static void SavePlayer(Player player)
    {
        string value = EncodeString(JsonConvert.SerializeObject(player));
        PlayerPrefs.SetString("player", value);
        Save(value, "player");
    }

    public static void SendUserStatistics(Dictionary<string, int> statistics)
    {
        CloudService.UpdatePlayerStatistics(playFabId, statistics);
    }

    /// <summary>
    /// Rows of the "maxKills" ranking from startPosition (0 = the first), each with the player
    /// that account saved last (a new Player if it saved none).
    /// </summary>
    public static List<RankingEntry> GetLeaderboard(int startPosition, int maxResults)
    {
        List<RankingEntry> rows = new List<RankingEntry>();
        foreach (CloudService.LeaderboardEntry entry in CloudService.GetLeaderboard("maxKills", startPosition, maxResults))
        {
            string saved = CloudService.GetUserData(entry.playFabId, "player");
            Player player = saved == null ? new Player() : JsonConvert.DeserializeObject<Player>(DecodeString(saved));
            rows.Add(new RankingEntry { position = entry.position, playFabId = entry.playFabId, player = player, maxKills = entry.value });
        }
        return rows;
    }

    // Both ends (this game, the server stand-in and the cloud stand-in) are ours, so values travel
    // as they are.
    public static string EncodeString(string value)
    {
        return value;
    }

    public static string DecodeString(string value)
    {
        return value;
    }
}
