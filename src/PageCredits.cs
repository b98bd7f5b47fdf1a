using System.Collections.Generic;
using UnityEngine;

public class PageCredits : PageNav
{
    public PageCredits()
    {
    }

    public void Email(object o)
    {
        Application.OpenURL("mailto:contact@studio.example?subject=" +
                            UnityEngine.SceneManagement.SceneManager.GetActiveScene().name + " " +
                            Application.version + "%20feedback");
    }

    public void Facebook(object o)
    {
        Application.OpenURL(FacebookUrl());
    }

    public static string FacebookUrl()
    {
        return "https://facebook.com/example-studio/";
    }

    public void JPLanteren(object o)
    {
        Application.OpenURL("http://www.programmer.example/");
    }

    public override bool Layout()
    {
        _pseudoHtml.SetMaxWidth(Futile.screen.width - 2 * _sideMargin);
        _pseudoHtml.Layout();
        float margin = PageNav.bandSize;
        _scrollContainer.SetContentSize(Futile.screen.width, _pseudoHtml.height + 2 * _sideMargin + margin);
        _pseudoHtml.y = margin * 0.5f;
        base.Layout();
        return false;
    }

    public void LouIxlemex(object o)
    {
        Application.OpenURL("http://artist.example/");
    }

    public static string NewsletterUrl()
    {
        return TrackingManager.BuildUrl("http://newsletter.example/subscribe",
            TrackingManager.NEWSLETTER_MEDIUM_QRCODE, TrackingManager.NEWSLETTER_NAME_BYE);
    }

    public void Rate(object o)
    {
        Application.OpenURL(RateUrl());
    }

    public static string RateUrl(string forcePlatform = null)
    {
        string s = "?platform=web";
#if UNITY_ANDROID
        s = "?platform=android";
#endif
        if (forcePlatform != null) s = "?platform=" + forcePlatform;

        return string.Empty + s;
    }

    public override void Start()
    {
        base.Start();
        _listContainers = new List<FSizedContainer>();
        string htmlText = string.Empty;
        string colorLightGray = "<style text-color='#CCCCCC'>";
        string colorWhite = "<style text-color='#FFFFFF'>";

        htmlText += "<fsprite src='empty' width='0' height='" + PageNav.bandSize + "'/><br/>" + colorLightGray;

        string programmerButton =
            "<fslicebutton " + Config.htmlFSliceButtonsGenParamsWithoutSound + " label='Sam Taylor' action='" +
            "JPLanteren" + "' data='0'/>";

        string artistButton =
            "<fslicebutton " + Config.htmlFSliceButtonsGenParamsWithoutSound + " label='Alex Morgan' action='" + "LouIxlemex" +
            "' data='0'/>";

        htmlText += "Game design : " + programmerButton + " & " + artistButton +
                    "<br/>Graphics design : " + artistButton +
                    "<br/>Programmation : " + programmerButton +
                    "<br/><br/>Thanks to all testers, friends and familly for their support.<br/>" +
                    "Powered by " + colorWhite + "Futile</style>, " + colorWhite + "TexturePacker</style> and " +
                    colorWhite + "Unity3D</style>.<br/>" +
                    "<fslicebutton " + Config.htmlFSliceButtonsGenParamsWithoutSound + " label='Rate the game' action='" +
                    "Rate" + "' data='0'/>" +
                    "<br/>Contact<br/>" +
                    "<fslicebutton " + Config.htmlFSliceButtonsGenParamsWithoutSound + " label='Twitter' action='" +
                    "Twitter" + "' data='0'/>" +
                    " <fslicebutton " + Config.htmlFSliceButtonsGenParamsWithoutSound + " label='Facebook' action='" +
                    "Facebook" + "' data='0'/>" +
                    " <fslicebutton " + Config.htmlFSliceButtonsGenParamsWithoutSound + " label='Email' action='" +
                    "Email" + "' data='0'/>" +
                    " <fslicebutton " + Config.htmlFSliceButtonsGenParamsWithoutSound + " label='Newsletter' action='" +
                    "SubscribeNewsletter" + "' data='0'/>" +
                    "<br/>" +
                    "<br/>" +
                    "V" + Application.version +
                    "</style>";

        _pseudoHtml = new FPseudoHtmlText("helvetica48", htmlText, Config.pseudoHtmlTextParams,
            _listContainers, Futile.screen.width - 2 * _sideMargin, PseudoHtmlTextAlign.center, 1, this);

        _scrollContainer.contentContainer.AddChild(_pseudoHtml);
        _title.text = "Credits";
    }

    public static void SubscribeNewsletter(object o)
    {
        Application.OpenURL(NewsletterUrl());
    }

    public void Twitter(object o)
    {
        Application.OpenURL(TwitterUrl());
    }

    public static string TwitterUrl()
    {
        return "https://twitter.com/example_studio";
    }
}
