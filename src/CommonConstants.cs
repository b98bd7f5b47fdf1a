/*
 * Holds static network settings for the client: server root selection, ping and reconnect
 * intervals, an HTTP timeout, a connection cap, and fixed server roots per environment.
 */
using UnityEngine;

public class CommonConstants
{
    /// <summary>
    /// Android and other platforms read separate root constants; other platforms take env
    /// GAME_SERVER_ROOT first. Send and SendInBackground prefix this root to every request path.
    /// </summary>
    public static string HTTPServerRoot
    {
        get
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                return ENV_SETTING_PROD_ANDRIUD_HTTP_SERVER_ROOT;
            }
            // The ?? operator only replaces null, so a GAME_SERVER_ROOT variable that is set but
            // empty yields an empty root, and request URLs become bare paths.
            return System.Environment.GetEnvironmentVariable("GAME_SERVER_ROOT") ?? ENV_SETTING_PROD_HTTP_SERVER_ROOT;
        }

    }
    public static readonly float ENV_SETTING_PING_INTERVAL = 5.0f;
    public static readonly float ENV_SETTING_TCP_RECONNECT_INTERVAL = 3.0f;
    public static readonly float ENV_SETTING_HTTP_TIMEOUT = 10f;
    public static readonly int ENV_SETTING_HTTP_MAX_CONCURRENT_CONNECT = 3;

    public static readonly string ENV_SETTING_DEV_HTTP_SERVER_ROOT = "http://192.168.0.32:80/customer";
    public static readonly string ENV_SETTING_QA_HTTP_SERVER_ROOT = "http://192.168.0.32:80/customer";
    public static readonly string ENV_SETTING_PROD_HTTP_SERVER_ROOT = "http://www.gamestudio.example";
    public static readonly string ENV_SETTING_PROD_ANDRIUD_HTTP_SERVER_ROOT = "http://www.gamestudio.example";
    /// <summary>
    /// HttpManager.SendCrashReport posts directly to this root rather than through HTTPServerRoot.
    /// </summary>
    public static readonly string ENV_SETTING_INTERNAL_CRASHREPORT_SERVER = "http://192.168.30.161:7575/customer";
}
