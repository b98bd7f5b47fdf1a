/*
 * A social item read from a JSON dictionary, with a separate ID for each platform. Score
 * comparisons follow its ordering type, while achievement comparisons are always higher-is-better.
 */
using UnityEngine;

public class SocialItem
{
    public string android_id;
    public string description;
    public string id;
    public string iOS_id;
    public string name;
    public SocialItemType type;

    public SocialItem(System.Collections.Generic.Dictionary<string, object> jsonItem)
    {
        // "id", "name", "type", "iOS_id" and "android_id" are required, and a missing key makes
        // the indexer throw KeyNotFoundException. Only "description" falls back to empty.
        id = jsonItem["id"].ToString();
        name = jsonItem["name"].ToString();

        if (jsonItem.ContainsKey("description"))
        {
            description = jsonItem["description"].ToString();
        }
        else
        {
            description = string.Empty;
        }

        string typeString = jsonItem["type"].ToString();
        type = CodeUtils.ParseEnum<SocialItemType>(typeString);
        iOS_id = jsonItem["iOS_id"].ToString();
        android_id = jsonItem["android_id"].ToString();
    }

    public bool AchievementIsBetter(double better, double than)
    {
        return better > than;
    }

    public bool AchievementIsBetterOrEqual(double better, double than)
    {
        return better >= than;
    }

    public string GetPlatformId()
    {
        string platformID = null;

        // iPhone and macOS players get the iOS ID and Android gets the Android ID. Every other
        // platform, including the editor, gets null.
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
        {
            return iOS_id;
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            platformID = android_id;
        }

        return platformID;
    }

    /// <summary>
    /// LowIsBetter reverses the comparison, so 40 beats 55. Any other type treats higher as better.
    /// </summary>
    public bool ScoreIsBetter(long better, long than)
    {
        if (type == SocialItemType.LowIsBetter)
        {
            return (better < than);
        }

        return (better > than);
    }

    public bool ScoreIsBetterOrEqual(long better, long than)
    {
        if (type == SocialItemType.LowIsBetter)
        {
            return (better <= than);
        }

        return (better >= than);
    }
}
