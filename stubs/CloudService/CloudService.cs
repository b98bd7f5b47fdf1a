// Stands in for the sign-in and cloud service behind PlayfabManager (not rebuilt): accounts by
// device id, each with the values saved by key and the statistics received (added up), kept in
// CloudService.json in the data folder (Application.persistentDataPath); title data read from
// Resources/CloudService/TitleData.json; the leaderboard sorted from the statistics. Calls for an
// account that does not exist (no log-in) are refused with a log line.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

public static class CloudService
{
    public class Account
    {
        public Dictionary<string, string> data = new Dictionary<string, string>();
        public Dictionary<string, int> statistics = new Dictionary<string, int>();
    }

    public class LeaderboardEntry
    {
        public int position;
        public string playFabId;
        public int value;
    }

    private static string StorePath
    {
        get { return Path.Combine(Application.persistentDataPath, "CloudService.json"); }
    }

    private static Dictionary<string, Account> Load()
    {
        if (!File.Exists(StorePath))
        {
            return new Dictionary<string, Account>();
        }
        return JsonConvert.DeserializeObject<Dictionary<string, Account>>(File.ReadAllText(StorePath));
    }

    private static void Store(Dictionary<string, Account> accounts)
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(StorePath, JsonConvert.SerializeObject(accounts, Formatting.Indented));
    }

    private static Account Find(Dictionary<string, Account> accounts, string playFabId)
    {
        Account account = null;
        if (playFabId == null || !accounts.TryGetValue(playFabId, out account))
        {
            Debug.LogWarning("CloudService: no account " + playFabId + " (not logged in)");
        }
        return account;
    }

    // Returns the account id (the device id), or null for an unknown device without createAccount.
    public static string LoginWithDeviceId(string deviceId, bool createAccount)
    {
        Dictionary<string, Account> accounts = Load();
        if (!accounts.ContainsKey(deviceId))
        {
            if (!createAccount)
            {
                return null;
            }
            accounts[deviceId] = new Account();
            Store(accounts);
        }
        return deviceId;
    }

    public static string GetTitleData()
    {
        return ((TextAsset)Resources.Load("CloudService/TitleData")).text;
    }

    public static void UpdateUserData(string playFabId, string key, string value)
    {
        Dictionary<string, Account> accounts = Load();
        Account account = Find(accounts, playFabId);
        if (account != null)
        {
            account.data[key] = value;
            Store(accounts);
        }
    }

    public static string GetUserData(string playFabId, string key)
    {
        Account account = Find(Load(), playFabId);
        string value = null;
        if (account != null)
        {
            account.data.TryGetValue(key, out value);
        }
        return value;
    }

    public static void UpdatePlayerStatistics(string playFabId, Dictionary<string, int> statistics)
    {
        Dictionary<string, Account> accounts = Load();
        Account account = Find(accounts, playFabId);
        if (account != null)
        {
            foreach (KeyValuePair<string, int> statistic in statistics)
            {
                int total;
                account.statistics.TryGetValue(statistic.Key, out total);
                account.statistics[statistic.Key] = total + statistic.Value;
            }
            Store(accounts);
        }
    }

    // Positions start at 1, highest value first.
    public static List<LeaderboardEntry> GetLeaderboard(string statisticName, int startPosition, int maxResults)
    {
        List<LeaderboardEntry> entries = Load()
            .Where(pair => pair.Value.statistics.ContainsKey(statisticName))
            .Select(pair => new LeaderboardEntry { playFabId = pair.Key, value = pair.Value.statistics[statisticName] })
            .OrderByDescending(entry => entry.value)
            .ToList();
        for (int i = 0; i < entries.Count; i++)
        {
            entries[i].position = i + 1;
        }
        return entries.Skip(startPosition).Take(maxResults).ToList();
    }

    // Unix seconds of the service's clock.
    public static int GetServerTime()
    {
        return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    }
}
