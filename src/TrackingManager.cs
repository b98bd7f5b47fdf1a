using System;

/// <summary>
/// Adds campaign-tracking parameters (medium and campaign name) to a link.
/// </summary>
public static class TrackingManager
{
    public const string NEWSLETTER_MEDIUM_QRCODE = "qrcode";
    public const string NEWSLETTER_NAME_BYE = "bye";

    public static string BuildUrl(string url, string medium, string name)
    {
        return url + (url.Contains("?") ? "&" : "?") + "utm_medium=" + Uri.EscapeDataString(medium) + "&utm_campaign=" + Uri.EscapeDataString(name);
    }
}
