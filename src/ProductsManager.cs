/*
 * Keeps a credit balance in PlayerPrefs under "credits", reporting 3 until a value is first saved.
 * AddCredits writes the current balance plus the amount, so a negative amount subtracts credits.
 */
using UnityEngine;

public class ProductsManager
{
    static readonly ProductsManager instance = new ProductsManager();

    public static ProductsManager Instance
    {
        get { return instance; }
    }

    private ProductsManager()
    {
    }

    public void AddCredits(int amount)
    {
        PlayerPrefs.SetInt("credits", credits + amount);
    }

    public int credits
    {
        get
        {
            if (PlayerPrefs.HasKey("credits"))
            {
                return PlayerPrefs.GetInt("credits");
            }

            return 3;
        }
    }
}
