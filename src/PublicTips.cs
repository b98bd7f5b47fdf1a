using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms.GameCenter;

public class PublicTips : MonoBehaviour {
    public Text TipsText;
    
    /// <summary>
    /// Shows content and schedules Close after 4 seconds. A second call does not cancel the earlier
    /// timer, so the newer text can vanish sooner than 4 seconds.
    /// </summary>
    public void ShowText(string content)
    {
        TipsText.gameObject.SetActive(true);

        TipsText.text = content;
        Invoke("Close", 4);
    }

    public void Close()
    {
        TipsText.gameObject.SetActive(false);
    }
}
