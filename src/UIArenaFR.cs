/*
 * Shows a list of arena fight records by reusing pooled rows. All rows are hidden, then one row
 * per record is filled and shown, and the template is cloned only when the pool runs short. Rows
 * left over from a longer earlier list stay hidden, and the template itself is hidden after the
 * loop.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIArenaFR : UIBase {
    public UIArenaFRItem uiArenaFR;
    public UIGrid listShowGrid;
    public UIScrollView listScroll;
    List<UIArenaFRItem> _nowshowlist = new List<UIArenaFRItem>();

    public void Load(List<ArenaFightRecord> arenaFRs)
    {
        DestroyItem();
        int index = 0;
        foreach (ArenaFightRecord item in arenaFRs)
        {
            UIArenaFRItem frCard;
            if (_nowshowlist.Count > index)
            {
                frCard = _nowshowlist[index];
            }
            else
            {
                GameObject cardItem = PrefabHelper.InstantiatePrefab(uiArenaFR.gameObject, listShowGrid.gameObject);
                frCard = cardItem.GetComponent<UIArenaFRItem>();
                _nowshowlist.Add(frCard);
            }

            frCard.SetInfo(item);
            frCard.gameObject.SetActive(true);
            index++;
        }
        // Re-layout happens on the grid's next update, after all rows have been activated.
        listShowGrid.repositionNow = true;
        uiArenaFR.gameObject.SetActive(false);
    }

    public void DestroyItem() {
        foreach (UIArenaFRItem item in _nowshowlist) {
            item.gameObject.SetActive(false); 
        }
    }
}
