/*
 * Draws three immediate-mode test buttons that drive AdManager through initialisation, loading and
 * showing an ad. It also offers public callback methods that log each ad event, with any message
 * passed in. OnGUI runs on every GUI event, so the buttons are rebuilt each time, and a call fires
 * only on the event where GUI.Button reports a click.
 */
using UnityEngine;
using UnityEngine.UI;

public class AdsMain : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    private void OnGUI()
    {
        // Button rectangles are in raw GUI pixels, so their placement does not follow the screen
        // size.
        if (GUI.Button(new Rect(50, 50, 500, 100), "初始化"))
        {
            print("call init !");
            AdManager.InitSDK();
        }

        if (GUI.Button(new Rect(600, 50, 500, 100), "加载视频"))
        {
            print("call init !");
            AdManager.LoadAds();
        }

        if (GUI.Button(new Rect(50, 200, 500, 100), "显示视频"))
        {
            print("call init !");
            AdManager.ShowAds();
        }
    }



    public void adsOnInitSuccess()
    {
        Debug.Log("广告SDK ：adsOnInitSuccess");
    }

    public void adsOnInitFail(string msg)
    {
        Debug.Log("广告SDK ：adsOnInitFail : " + msg);
    }

    public void adsOnLoadSuccess()
    {
        Debug.Log("广告SDK ：adsOnLoadSuccess");
    }

    public void adsOnLoadFail(string msg)
    {
        Debug.Log("广告SDK ：adsOnLoadFail :" + msg);
    }

    public void adsOnShowSuccess()
    {
        Debug.Log("广告SDK ：adsOnShowSuccess");
    }

    public void adsOnShowFail(string msg)
    {
        Debug.Log("广告SDK ：adsOnShowFail :" + msg);
    }

    public void adsOnUserClick()
    {
        Debug.Log("广告SDK ：adsOnUserClick");
    }

    public void adsOnClose(string state)
    {
        Debug.Log("广告SDK ：adsOnClose " + state);
    }
}
