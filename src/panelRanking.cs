using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Ui
{
    /// <summary>
    /// Ranking panel (on UiGame.rangking). PageGame sets justShown when it shows the panel; the game
    /// then stops sliding and the list starts again from the first place. TopTenRefresh adds the
    /// next ten places (Refresh calls it as the list scrolls down), one ListItems row each, made
    /// from itemPrefab under scrollRect.content. CloseBtn hides the panel.
    /// </summary>
    public class panelRanking : MonoBehaviour
    {
        public static panelRanking Instance;
        public bool justShown;
        public ScrollRect scrollRect;
        public GameObject itemPrefab;
        private List<GameObject> _rows = new List<GameObject>();

        private void Awake()
        {
            Instance = this;
        }

        private void Update()
        {
            if (justShown)
            {
                justShown = false;
                Main.instance.NotCanSlide();
                Main.instance.NotCanOnClick();
                foreach (GameObject row in _rows)
                {
                    Destroy(row);
                }
                _rows.Clear();
                TopTenRefresh();
            }
        }

        public void TopTenRefresh()
        {
            foreach (PlayfabManager.RankingEntry entry in PlayfabManager.GetLeaderboard(_rows.Count, 10))
            {
                GameObject row = GameObject.Instantiate(itemPrefab);
                row.transform.SetParent(scrollRect.content, false);
                Player player = entry.player;
                row.GetComponent<ListItems>().RefreshData(entry.position, player.NameText, entry.playFabId, player.GradeName, player.ContributionSum, player.SilverSum, entry.maxKills);
                _rows.Add(row);
            }
        }

        public void OnClick(Button button)
        {
            if (button.name == "CloseBtn")
            {
                gameObject.SetActive(false);
                Main.instance.CanSlide();
                Main.instance.CanOnClick();
            }
        }
    }
}
