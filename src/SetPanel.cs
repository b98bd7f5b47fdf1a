using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Settings panel (on UiGame.set). PageGame sets justShown when it shows the panel; the game then
/// stops sliding until CloseBtn hides the panel and redraws the silver and contribution labels
/// (Main.Sil). MusicBtn turns the sound on or off (Main.CloseOpenMusic).
/// </summary>
public class SetPanel : MonoBehaviour
{
    public bool justShown;

    private void Update()
    {
        if (justShown)
        {
            justShown = false;
            Main.instance.NotCanSlide();
            Main.instance.NotCanOnClick();
        }
    }

    public void OnClick(Button button)
    {
        if (button.name == "MusicBtn")
        {
            Main.instance.CloseOpenMusic();
        }
        else if (button.name == "CloseBtn")
        {
            gameObject.SetActive(false);
            Main.instance.CanSlide();
            Main.instance.CanOnClick();
            Main.instance.Sil();
        }
    }
}
