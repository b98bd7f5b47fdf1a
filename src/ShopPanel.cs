using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shop panel (on UiGame.shop). While it is shown the game does not slide, as with the other
/// panels over the board. Its buttons go to OnClick by name: the buy buttons (BloodDefenseBtn,
/// AttackBtn, RumorBtn, NightAttackBtn, ExperienceBtn) buy Num of that prop through Main.Shop,
/// AddBtn and ReduceBtn choose Num, CloseBtn hides the panel.
/// </summary>
public class ShopPanel : MonoBehaviour
{
    public static ShopPanel Instance;
    // The player's silver; Grid.HandleUpdate reads it back after a coupon purchase.
    public Text glodtext;
    // The coupon balance, "畅享券:" + Quan.
    public Text CouText;
    // Purchase tip shown by Main.ShowShopTip (carries a Text).
    public GameObject tipsText;
    // Coupon purchase tip shown by Grid.HandleUpdate and hidden by Colses.
    public Text TipsText;
    public Text NumText;
    public double Quan;
    public int Num = 1;

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        Quan = UiGame.Instance.player.Quan;
    }

    private void Update()
    {
        Main.instance.NotCanOnClick();
        Main.instance.NotCanSlide();
        glodtext.text = UiGame.Instance.player.SilverSum.ToString();
        CouText.text = "畅享券:" + Quan.ToString("f2");
        NumText.text = Num.ToString();
    }

    public void OnClick(Button button)
    {
        if (button.name == "AddBtn")
        {
            Num++;
        }
        else if (button.name == "ReduceBtn")
        {
            if (Num > 1)
            {
                Num--;
            }
        }
        else if (button.name == "CloseBtn")
        {
            gameObject.SetActive(false);
            Main.instance.CanSlide();
            Main.instance.CanOnClick();
        }
        else
        {
            Main.instance.Shop(button.name, Num);
        }
    }

    /// <summary>
    /// Hides TipsText 2 seconds after it was shown.
    /// </summary>
    public void Colses()
    {
        Invoke("CloseTips", 2f);
    }

    public void CloseTips()
    {
        TipsText.gameObject.SetActive(false);
    }
}
