/*
 * Adapts the popup to sit inside a door: its background is hidden, its size comes from the door's
 * writable zone, and hiding it opens the door.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 门内部有可写区域的popup
/// </summary>
public class DoorPopup : Popup
{
    public FDoor door;

    public DoorPopup(string title, string text, List<FSizedContainer> listContainers, string label0, string label1, System.Action<Popup> action0, System.Action<Popup> action1, System.Action<Popup> actionClose) : base(title, text, listContainers, label0, label1, action0, action1, actionClose)
    {

    }

    protected override void AddBg()
    {
        base.AddBg();
        _bg.isVisible = false;
    }
    //门内有Writezone，所以popup的大小根据Writezone计算
    protected override void ComputeSize()
    {
        // Without a door, the width and height keep whatever values they already had.
        if (door != null)
        {
            Rect r = door.DoorWriteZone();
            _width = r.width;
            _height = r.height;
        }
    }

    //关闭时开门
    protected override void Hide()
    {
        if (door != null)
        {
            door.Open();
        }
    }
}
