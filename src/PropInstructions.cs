using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows and hides the PropParent panel. While this behaviour runs, Update blocks sliding and
/// clicking on Main and clears Te on every frame. That block is reapplied after CloseProp restores
/// input, for as long as Update keeps running.
/// </summary>
public class PropInstructions : MonoBehaviour
{
    public GameObject PropParent;
    private void Awake()
    {
    }

    private void Update()
    {
        Main.instance.NotCanOnClick();
        Main.instance.NotCanSlide();

        Main.instance.Te = false;
    }

    public void OnClick(Button button)
    {
        if (button.name == "BackBtn")
        {
            CloseProp();
            Main.instance.CanSlide();
            Main.instance.CanOnClick();
        }
    }
    public void ShowProp()
    {
        PropParent.SetActive(true);
    }
    public void CloseProp()
    {
        Main.instance.CanSlide();
        Main.instance.CanOnClick();
        PropParent.SetActive(false);
    }
}
