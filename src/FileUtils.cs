/*
 * Persists data in Unity PlayerPrefs, storing byte buffers as Base64 strings keyed by the file
 * name. Save and Delete can also push the value to the server through PlayfabManager. loadPlayer
 * reads the player JSON, first decoding it and falling back to the raw string if that attempt
 * throws. Only SaveNative writes a real file on disk.
 */
using System;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

public static class FileUtils
{
	public static void Clear()
	{
		PlayerPrefs.DeleteAll();
	}

	public static Player loadPlayer()
	{
		string saved = PlayerPrefs.GetString("player", "unsetPlayerData");
		// The sentinel default marks a player that was never saved, which is reported as null.
		if (saved == "unsetPlayerData")
		{
			return null;
		}
		Player result;
		try
		{
			result = JsonConvert.DeserializeObject<Player>(PlayfabManager.DecodeString(saved));
		}
		catch (Exception)
		{
			result = JsonConvert.DeserializeObject<Player>(saved);
		}
		return result;
	}

	public static void Copy(string fileFrom, string fileTo)
	{
		byte[] buffer = Load(fileFrom);
		// A missing or empty source copies nothing.
		if (buffer != null)
		{
			Save(fileTo, buffer);
		}
	}

	public static void Delete(string file)
	{
		PlayerPrefs.DeleteKey(file);
		// An empty string is sent to the server under the same key, so the remote copy is blanked
		// as well.
		PlayfabManager.Save(string.Empty, file);
	}

	public static bool Exists(string file)
	{
		return PlayerPrefs.HasKey(file);
	}

	public static byte[] Load(string file)
	{
		string encoded = PlayerPrefs.GetString(file);
		// GetString returns an empty string for an absent key, so missing and empty entries both
		// come back as null.
		if (string.IsNullOrEmpty(encoded))
		{
			return null;
		}
		return Convert.FromBase64String(encoded);
	}

	public static void Save(string file, byte[] buffer, bool saveToServer = false)
	{
		string value = Convert.ToBase64String(buffer);
		PlayerPrefs.SetString(file, value);
		if (saveToServer)
		{
			PlayfabManager.Save(value, file);
		}
	}

	public static void SaveNative(string file, string content)
	{
		using (StreamWriter streamWriter = new StreamWriter(file))
		{
			streamWriter.Write(content);
		}
	}
}
