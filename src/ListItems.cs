/*
 * Fills one leaderboard row's Text fields from the values passed to RefreshData. Ranks 1 to 3 show
 * a medal sprite loaded from Resources and hide the numeric position. Other ranks hide the sprite
 * and print the number instead. Silver, grade name and max kills are written as given.
 */
using Ui;
using UnityEngine;
using UnityEngine.UI;
using System;
using Newtonsoft.Json;

public class ListItems : MonoBehaviour {
    public Text PlayFabIdText;
    public Text NameText;
    public Text GradeNameText;
    public Text SilverSumText;
    Text contributionText;
    public Text PositionText;
    public Text MaxKillsText;
    public GameObject Sprite;


    private string SetDate(string date)
    {
        string[] parts = date.Split('/');
        string[] trimmed = new string[3];
        for (int i = 0; i < parts.Length; i++)
        {
            if (parts[i][0] == '0')
            {
                parts[i] = parts[i].Substring(1, parts[i].Length - 1);
            }
            trimmed[i] = parts[i];
        }
        return  trimmed[0] + "/" + trimmed[1] + "/" + trimmed[2];
    }

    /// <summary>
    /// Each call makes either Sprite or PositionText active, never both. A reused row therefore
    /// switches cleanly when its rank changes, for example from 2 to 7.
    /// </summary>
    public void RefreshData(int position,string name,string playfabId,string gradeName, int Contribution, int Silver,int maxKills)
    {
        // A name of exactly "0" counts as no display name, so the row shows playfabId in the same
        // Text field instead.
        if (name != "0")
        {
            PlayFabIdText.text = name;
        }
        else
        {
            PlayFabIdText.text = playfabId;
        }
        if (position == 1)
        {
            Sprite.SetActive(true);
            Image image = Sprite.GetComponent<Image>();
            // Resources.Load looks for "Icon/1st" under a Resources folder. If no sprite is found
            // there, the cast yields null and the Image ends up with no sprite.
            Sprite sprite = Resources.Load("Icon/1st", typeof(Sprite)) as Sprite;
            image.sprite = sprite;
            PositionText.gameObject.SetActive(false);
        } else if (position == 2)
        {
            Sprite.SetActive(true);
            Image image = Sprite.GetComponent<Image>();
            Sprite sprite = Resources.Load("Icon/2nd", typeof(Sprite)) as Sprite;
            image.sprite = sprite;
            PositionText.gameObject.SetActive(false);
        } else if (position == 3)
        {
            Sprite.SetActive(true);
            Image image = Sprite.GetComponent<Image>();
            Sprite sprite = Resources.Load("Icon/3rd", typeof(Sprite)) as Sprite;
            image.sprite = sprite;
            PositionText.gameObject.SetActive(false);
        } else
        {
            // Zero and negative positions also land in this branch and are printed as plain
            // numbers.
            Sprite.SetActive(false);
            PositionText.gameObject.SetActive(true);
            PositionText.text = position.ToString();
        }
        SilverSumText.text = Silver.ToString();
        GradeNameText.text = gradeName;
        MaxKillsText.text = maxKills.ToString();
    }
}
