/*
 * Routes main-menu button clicks to Main.instance.OnClick by the clicked object's name, after
 * hiding the Resurrections panel. A "重新开始" button is first renamed to one of the two mode names,
 * chosen by player.Mode.
 */
using Ui;
using UnityEngine;

public class Btn : MonoBehaviour
{
    public void OnClickBtn(GameObject button)
    {
        UiGame.Instances.Resurrections.SetActive(false);
        // The rename stays on the GameObject, so later clicks on this button skip these checks and
        // go straight to a mode branch: Mode true gives "升级模式", false gives "挑战模式".
        if (UiGame.Instances.player.Mode == true && button.name == "重新开始")
        {
            button.name = "升级模式";
        }
        if (UiGame.Instances.player.Mode == false && button.name == "重新开始")
        {
            button.name = "挑战模式";
        }
        if (button.name == "挑战模式")
        {
            Main.instance.OnClick("挑战模式");
        }
        else if (button.name == "升级模式")
        {
            Main.instance.OnClick("升级模式");
        }
        else if (button.name == "复活")
        {

            Main.instance.OnClick("复活");
        }
        else if (button.name == "新手引导")
        {
            Main.instance.OnClick("新手引导");
        }
        else if (button.name == "退出游戏")
        {
            Main.instance.OnClick("退出游戏");
        }
    }
}
