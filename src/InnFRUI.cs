/*
 * Shows the inn's fight-record list by filling a pooled set of record rows. Load first hides every
 * row it has pooled, then fills rows in order, reusing existing ones and cloning the uiRobFR
 * template when it runs out. Rows beyond the new record count stay hidden.
 */
using System.Collections.Generic;
using UnityEngine;

public class InnFRUI : UIBase
{
    private List<UIRobFightRecordItem> _nowshowlist = new List<UIRobFightRecordItem>();

    public UIRobFightRecordItem uiRobFR;

    public UIGrid listShowGrid;

    public UIScrollView listScroll;

    public void Load(List<RobFightRecord> robFRs)
    {
        this.DestroyItem();
        int num = 0;
        foreach (RobFightRecord current in robFRs)
        {
            UIRobFightRecordItem uIRobFightRecordItem;
            // Reuse a pooled row at this position if there is one. Otherwise clone the template
            // under the grid and add the clone to the pool.
            if (this._nowshowlist.Count > num)
            {
                uIRobFightRecordItem = this._nowshowlist[num];
            }
            else
            {
                GameObject gameObject = PrefabHelper.InstantiatePrefab(this.uiRobFR.gameObject, this.listShowGrid.gameObject);
                uIRobFightRecordItem = gameObject.GetComponent<UIRobFightRecordItem>();
                this._nowshowlist.Add(uIRobFightRecordItem);
            }
            uIRobFightRecordItem.SetInfo(current);
            uIRobFightRecordItem.gameObject.SetActive(true);
            num++;
        }
        // Hide the template so only the filled clones appear, then ask the grid to lay them out
        // again.
        this.uiRobFR.gameObject.SetActive(false);
        this.listShowGrid.repositionNow = true;
    }

    /// <summary>
    /// Only deactivates rows. The pool in _nowshowlist is kept for the next Load.
    /// </summary>
    public void DestroyItem()
    {
        foreach (UIRobFightRecordItem current in this._nowshowlist)
        {
            current.gameObject.SetActive(false);
        }
    }
}
