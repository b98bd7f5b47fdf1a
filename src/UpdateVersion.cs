/*
 * Handles UI button clicks, testing only for the button named UpdateBtn.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpdateVersion : MonoBehaviour {

    public void OnClick(Button button)
    {
        if (button.name == "UpdateBtn")
        {
        }
    }
}
