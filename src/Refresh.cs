using System.Collections.Generic;
using Ui;
using UnityEngine;

public class Refresh : MonoBehaviour
{
    public static Refresh Instance;
    public List<string> Record = new List<string>();
    public int triggersPassed = 0;

    private void Awake()
    {
        Instance = this;
    }
    /// <summary>
    /// Triggers must come in the order "9", "29", "49", "69". triggersPassed lets each one fire
    /// once. A trigger hit out of order is ignored. Each one records "5", "10", "15" or "20" and
    /// refreshes the top ten.
    /// </summary>
    private void OnTriggerEnter(Collider collider)
    {
        if (collider.name == "9" && triggersPassed == 0)
        {
            Record.Add("5");
            panelRanking.Instance.TopTenRefresh();
            triggersPassed++;
        }
        else if (collider.name == "29" && triggersPassed == 1)
        {
            Record.Add("10");
            panelRanking.Instance.TopTenRefresh();
            triggersPassed++;
        }
        else if (collider.name == "49" && triggersPassed == 2)
        {
            Record.Add("15");
            panelRanking.Instance.TopTenRefresh();
            triggersPassed++;
        }
        else if (collider.name == "69" && triggersPassed == 3)
        {
            Record.Add("20");
            panelRanking.Instance.TopTenRefresh();
            triggersPassed++;
        }
    }
}
