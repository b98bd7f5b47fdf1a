using System.Collections.Generic;
using Ui;
using UnityEngine;

public class Refresh : MonoBehaviour
{
    public static Refresh Instance;
    public List<string> Record = new List<string>();
    public int num = 0;

    private void Awake()
    {
        Instance = this;
    }
    /// <summary>
    /// Triggers must come in the order "9", "29", "49", "69". num lets each one fire once. A
    /// trigger hit out of order is ignored. Each one records "5", "10", "15" or "20" and refreshes
    /// the top ten.
    /// </summary>
    private void OnTriggerEnter(Collider collider)
    {
        if (collider.name == "9" && num == 0)
        {
            Record.Add("5");
            panelRanking.Instance.TopTenRefresh();
            num++;
        }
        else if (collider.name == "29" && num == 1)
        {
            Record.Add("10");
            panelRanking.Instance.TopTenRefresh();
            num++;
        }
        else if (collider.name == "49" && num == 2)
        {
            Record.Add("15");
            panelRanking.Instance.TopTenRefresh();
            num++;
        }
        else if (collider.name == "69" && num == 3)
        {
            Record.Add("20");
            panelRanking.Instance.TopTenRefresh();
            num++;
        }
    }
}
