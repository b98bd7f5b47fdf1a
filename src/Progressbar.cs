/*
 * Advances the loading bar each frame. It fills fast once Main reports session data and creeps
 * slowly otherwise. If it stalls near the end, a timer forces it to complete. On completion it
 * destroys the Ima panel and shows Tipsname only when UiGame has no player; with a player present
 * it hides Tipsname and sets Rule2 when Rule is on.
 */
using Ui;
using UnityEngine;
using UnityEngine.UI;

public class Progressbar : MonoBehaviour
{
    public Slider slider; //进度条
    public GameObject Ima; //关闭的UI界面
    public Text text;
    private float time = 0;

    private void Update()
    {
        if (Main.instance.hasObtainSessionData)
        {
            // At 0.23 per second, an empty bar fills in about 4.3 seconds (1 / 0.23).
            slider.value += Time.deltaTime * 0.23f;
            text.text = slider.value.ToString("0.00%");
            if (slider.value == 1)
            {
                Destroy(Ima);
                if (UiGame.Instance.player != null)
                {
                    UiGame.Instance.Tipsname.SetActive(false);
                    if (UiGame.Instance.Rule)
                    {

                        UiGame.Instance.Rule2 = true;
                    }

                }
                else
                {
                    UiGame.Instance.Tipsname.SetActive(true);
                }
            }
        }
        else if (slider.value < 0.99)
        {
            // Without session data the bar gains 0.002 per second, so it takes about 495 seconds
            // to reach 0.99 from zero.
            slider.value += Time.deltaTime * 0.002f;
            text.text = slider.value.ToString("0.00%");
        }
        else
        {
            // time only grows in this stalled branch, and after 30 seconds here the bar is forced
            // to 100%. The Tipsname and Rule2 updates below run on every stalled frame, both
            // before and after that point.
            time += Time.deltaTime;
            if (time >= 30)
            {
                slider.value = 1;
                text.text = "100%";
                Destroy(Ima);
            }
            if (UiGame.Instance.player != null)
            {
                UiGame.Instance.Tipsname.SetActive(false);
                if (UiGame.Instance.Rule)
                {

                    UiGame.Instance.Rule2 = true;
                }

            }
            else
            {
                UiGame.Instance.Tipsname.SetActive(true);
            }
        }
    }
}
