/*
 * Close hides ii only when the clicked button is named "Button"; clicks from any other button do
 * nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColseTips : MonoBehaviour
{
    public GameObject ii;
    public Text text;
    public void Close(Button button)
    {
        if (button.name == "Button")
        {
            ii.SetActive(false);
        }
    }

}
