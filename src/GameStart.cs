/*
 * Create builds the whole object tree in one pass, and every object is made through the Child
 * helper. Panel is Child with the object left inactive, List adds a scroll view with a Content
 * child, and the two Button overloads and Click attach onClick listeners that pass the object or
 * its Button on to a handler. Fields on UiGame and the panel components are set directly from the
 * objects returned. Two prefabs, the button and the ad-loading panel, have child objects of their
 * own. The item row is not registered by name; it is handed to the ranking panel.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's start, in place of the Unity scene (scenes are not written): it creates the objects
/// the scene holds, with their components, wired fields, active state and button handlers, under
/// an inactive root, registers the prefabs the code loads by name, then activates the root. The
/// host and the tests call Create the same way.
/// </summary>
public static class GameStart
{
    public static GameObject Create()
    {
        GameObject root = new GameObject("Scene");
        // Because the root stays inactive until the end of Create, components added under it do
        // not run Awake or OnEnable while their fields are still being wired.
        root.SetActive(false);

        // Futile before Main: Futile.Awake sets Futile.instance before Main.Start. The object waits
        // for the mode choice; UiGame.Awake activates it at once when a player is saved.
        GameObject main = Child(root, "Main", typeof(Futile), typeof(Main));
        main.SetActive(false);
        // These two managers are active children of the root, so they wake at activation along
        // with Canvas.
        Child(root, "TapDaqManager", typeof(TapDaqManager));
        Child(root, "HttpManager", typeof(HttpManager));

        GameObject canvas = Child(root, "Canvas", typeof(RectTransform), typeof(UiGame), typeof(CanvasScaler));
        UiGame ui = canvas.GetComponent<UiGame>();
        // UiGame holds the inactive Main object so it can switch it on later.
        ui.obj = main;
        ui.Ima = Child(canvas, "Ima");
        Button(ui.Ima, "Biao", ui.OnClick);
        Button(ui.Ima, "Sheng", ui.OnClick);

        ui.Tipsname = Panel(canvas, "Tipsname");
        ui.inputName = Child(ui.Tipsname, "inputName", typeof(InputField)).GetComponent<InputField>();
        Button(ui.Tipsname, "OkBtn", ui.OnClick);
        Button(ui.Tipsname, "CancelBtn", ui.OnClick);

        // The update button calls the OnClick of the UpdateVersion component on its own panel, not
        // UiGame.OnClick.
        ui.UpdatePanel = Panel(canvas, "UpdatePanel", typeof(UpdateVersion));
        Button(ui.UpdatePanel, "UpdateBtn", ui.UpdatePanel.GetComponent<UpdateVersion>().OnClick);

        ui.ProgressbarPanel = Panel(canvas, "ProgressbarPanel", typeof(Progressbar));
        Progressbar progressbar = ui.ProgressbarPanel.GetComponent<Progressbar>();
        progressbar.slider = Child(ui.ProgressbarPanel, "Slider", typeof(Slider)).GetComponent<Slider>();
        progressbar.text = Child(ui.ProgressbarPanel, "Text", typeof(Text)).GetComponent<Text>();
        // The progress bar's Ima is its own panel object.
        progressbar.Ima = ui.ProgressbarPanel;

        // This panel is itself a Button, and a click on it passes the panel to UiGame.OnClick.
        ui.losange_menu = Panel(canvas, "losange_menu", typeof(Button));
        Click(ui.losange_menu, ui.OnClick);
        ui.Parents1 = List(ui.losange_menu, "Parents1");

        ui.Resurrections = Panel(canvas, "Resurrections");
        ui.Parents2 = List(ui.Resurrections, "Parents2");
        Button(ui.Resurrections, "CloseBtn", ui.OnClick);

        ui.PanelReceive = Panel(canvas, "PanelReceive");
        ui.propIma = Child(ui.PanelReceive, "propIma", typeof(Image));
        ui.propText = Child(ui.PanelReceive, "propText", typeof(Text)).GetComponent<Text>();
        Button(ui.PanelReceive, "ReceiveBtn", ui.OnClick);
        // Night attack outside the prop limit (UiGame.OnClick "11").
        Button(canvas, "11", ui.OnClick);

        ui.rangking = Panel(canvas, "rangking", typeof(Ui.panelRanking));
        Ui.panelRanking ranking = ui.rangking.GetComponent<Ui.panelRanking>();
        ranking.scrollRect = List(ui.rangking, "List");
        Button(ui.rangking, "CloseBtn", ranking.OnClick);

        ui.set = Panel(canvas, "set", typeof(SetPanel));
        SetPanel settings = ui.set.GetComponent<SetPanel>();
        Button(ui.set, "MusicBtn", settings.OnClick);
        Button(ui.set, "CloseBtn", settings.OnClick);

        ui.shop = Panel(canvas, "shop", typeof(ShopPanel));
        ShopPanel shop = ui.shop.GetComponent<ShopPanel>();
        shop.glodtext = Child(ui.shop, "glodtext", typeof(Text)).GetComponent<Text>();
        shop.CouText = Child(ui.shop, "CouText", typeof(Text)).GetComponent<Text>();
        shop.NumText = Child(ui.shop, "NumText", typeof(Text)).GetComponent<Text>();
        // These are two separate objects, both starting inactive: the first field holds the
        // GameObject and the second holds its Text component.
        shop.tipsText = Panel(ui.shop, "tipsText", typeof(Text));
        shop.TipsText = Panel(ui.shop, "TipsText", typeof(Text)).GetComponent<Text>();
        foreach (string name in new[] { "BloodDefenseBtn", "AttackBtn", "RumorBtn", "NightAttackBtn", "ExperienceBtn", "AddBtn", "ReduceBtn", "CloseBtn" })
        {
            Button(ui.shop, name, shop.OnClick);
        }

        // Its Update locks sliding, so it stays on the hidden panel it shows and hides.
        ui.PropPanel = Panel(canvas, "PropPanel", typeof(PropInstructions));
        PropInstructions propInstructions = ui.PropPanel.GetComponent<PropInstructions>();
        propInstructions.PropParent = ui.PropPanel;
        Button(ui.PropPanel, "BackBtn", propInstructions.OnClick);

        ui.GameInstructions = Panel(canvas, "GameInstructions");
        Button(ui.GameInstructions, "InstructionsBackBtn", ui.OnClick);
        ui.GameInstructions1 = Panel(canvas, "GameInstructions1");
        Button(ui.GameInstructions1, "InstructionsBackBtn", ui.OnClick);

        ui.TipsPanelText = Child(canvas, "TipsPanelText", typeof(PublicTips));
        // Child creates TipsPanelText active, but its TipsText child is created inactive by Panel.
        ui.TipsPanelText.GetComponent<PublicTips>().TipsText = Panel(ui.TipsPanelText, "TipsText", typeof(Text)).GetComponent<Text>();

        ui.ImageText = Panel(canvas, "ImageText", typeof(ColseTips));
        ColseTips colseTips = ui.ImageText.GetComponent<ColseTips>();
        colseTips.ii = ui.ImageText;
        colseTips.text = Child(ui.ImageText, "Text", typeof(Text)).GetComponent<Text>();
        Button(ui.ImageText, "Button", colseTips.Close);

        ui.text = Panel(canvas, "text", typeof(Text));
        ui.PropNumberTips = Panel(canvas, "PropNumberTips", typeof(Text));
        // This label's text is fixed here, before any component wakes.
        ui.PropNumberTips.GetComponent<Text>().text = "道具使用已达上限";

        // Prefabs: kept under an inactive holder, so only their copies run.
        GameObject prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        // The prefab button's Text is a child object. Its click handler is the prefab's own Btn
        // component, called with the prefab object.
        GameObject button = Child(prefabs, "Button", typeof(Button), typeof(Btn));
        Child(button, "Text", typeof(Text));
        Click(button, button.GetComponent<Btn>().OnClickBtn);
        Resources.RegisterPrefab("prefads/Button", button);
        Resources.RegisterPrefab("prefads/Image", Child(prefabs, "Image", typeof(Image)));
        GameObject adLoading = Child(prefabs, "PanelAdloading", typeof(Image));
        Child(adLoading, "Text", typeof(Text)).GetComponent<Text>().text = "广告加载中…";
        Resources.RegisterPrefab("prefads/PanelAdloading", adLoading);

        // Each ListItem field is filled from a child object of the row: PositionText, NameText,
        // GradeNameText, SilverSumText, MaxKillsText and PlayFabIdText are Text components, and
        // Sprite is an inactive Image object.
        GameObject row = Child(prefabs, "ListItem", typeof(ListItems));
        ListItems item = row.GetComponent<ListItems>();
        item.PositionText = Child(row, "PositionText", typeof(Text)).GetComponent<Text>();
        item.Sprite = Panel(row, "Sprite", typeof(Image));
        item.PlayFabIdText = Child(row, "PlayFabIdText", typeof(Text)).GetComponent<Text>();
        item.NameText = Child(row, "NameText", typeof(Text)).GetComponent<Text>();
        item.GradeNameText = Child(row, "GradeNameText", typeof(Text)).GetComponent<Text>();
        item.SilverSumText = Child(row, "SilverSumText", typeof(Text)).GetComponent<Text>();
        item.MaxKillsText = Child(row, "MaxKillsText", typeof(Text)).GetComponent<Text>();
        ranking.itemPrefab = row;

        // Activating the root wakes the components on every object that is still active. Objects
        // made through Panel stay inactive, so their components wake only once they are shown.
        root.SetActive(true);
        return root;
    }

    // The object is parented before its components are added, so none wakes before the root.
    static GameObject Child(GameObject parent, string name, params Type[] components)
    {
        // When RectTransform is requested, it goes to the GameObject constructor, so the object is
        // created with it in place of a plain Transform. The loop below skips it so it is not
        // added a second time.
        GameObject go = new GameObject(name, Array.FindAll(components, t => t == typeof(RectTransform)));
        // Passing false keeps the local position, rotation and scale as they are under the new
        // parent.
        go.transform.SetParent(parent.transform, false);
        foreach (Type t in components)
        {
            if (t != typeof(RectTransform))
            {
                go.AddComponent(t);
            }
        }
        return go;
    }

    static GameObject Panel(GameObject parent, string name, params Type[] components)
    {
        GameObject go = Child(parent, name, components);
        // The panel stays hidden until the UI shows it.
        go.SetActive(false);
        return go;
    }

    // A ScrollRect whose content carries the VerticalLayoutGroup.
    static ScrollRect List(GameObject parent, string name)
    {
        // The ScrollRect object is created with a RectTransform.
        ScrollRect list = Child(parent, name, typeof(RectTransform), typeof(ScrollRect)).GetComponent<ScrollRect>();
        // The cast holds because Content is also created with a RectTransform.
        list.content = (RectTransform)Child(list.gameObject, "Content", typeof(RectTransform), typeof(VerticalLayoutGroup)).transform;
        return list;
    }

    static void Button(GameObject parent, string name, Action<GameObject> handler)
    {
        // The handler receives the button's GameObject, the same one that UiGame.OnClick and the
        // panel handlers are given.
        GameObject go = Child(parent, name, typeof(Button));
        Click(go, handler);
    }

    static void Button(GameObject parent, string name, Action<Button> handler)
    {
        Button button = Child(parent, name, typeof(Button)).GetComponent<Button>();
        // This overload passes the Button component itself, captured when the listener is added.
        button.onClick.AddListener(() => handler(button));
    }

    static void Click(GameObject go, Action<GameObject> handler)
    {
        // Each listener captures its own go, so a handler shared by several buttons can tell them
        // apart by the object it receives.
        go.GetComponent<Button>().onClick.AddListener(() => handler(go));
    }
}
