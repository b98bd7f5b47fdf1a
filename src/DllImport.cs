/*
 * Wraps two native functions linked into the app binary through the __Internal import name.
 * GetUdid logs the returned device identifier as a warning before handing it back, and
 * getGameVersion returns nothing.
 */
using System.Runtime.InteropServices;
using UnityEngine;

public class DllImport
{
    //获取设备的 UDID
    [System.Runtime.InteropServices.DllImport ("__Internal")]
    private static extern string getUDID();

    /// 获取App版本
    [System.Runtime.InteropServices.DllImport ("__Internal")]
    private static extern void getVersion();
    
    /// 获取UUID
    public static string GetUdid () {
        var udid = getUDID ();
        Debug.LogWarning ("==============get uuid in unity========" + udid);
        return udid;
    }


    /// 获取App版本
    public static void getGameVersion()
    {
    
        getVersion();
    }
}
