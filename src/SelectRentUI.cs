/*
 * Builds a paged list of the player's cards that can be put up for rent, lets the player tick some
 * and sends the ticked cards in a rent request. OnTryOpen fills _cardlist from the global card
 * list, leaving out main cards and cards already renting, and RefreshShowList then makes one row
 * per card on the current page. A sort click reorders _cardlist in place and jumps back to page 0.
 * When a rent succeeds, the rent-hire panel is opened and this panel hides once that panel reports
 * ready.
 */
using System.Collections.Generic;
using UnityEngine;

public class SelectRentUI : UIList
{
    public UIGrid listShowGrid;
    public SelectRentItemCog showItem;
    public List<CardSortClick> sortClicks;
    public GameObject enterBtn;
    /// <summary>
    /// Rows made for the page on screen; DestroyItem deletes and empties them before each rebuild.
    /// </summary>
    protected List<SelectRentItemCog> _cardshowlist = new List<SelectRentItemCog>();
    /// <summary>
    /// Every eligible card with its selection flag, so ticks survive page changes.
    /// </summary>
    protected List<RoleCardSelect> _cardlist = new List<RoleCardSelect>();
    /// <summary>
    /// Limit read by IsMaxSelect; replaced with BabelDataManager.RentLimit each time the panel
    /// opens.
    /// </summary>
    private int _maxSelectNum = 1;
    public UIRentHire rentHireUI;
    protected override void Awake()
    {
        base.Awake();
        UIEventListener.Get(enterBtn).onClick = OnClickEnter;
        foreach (CardSortClick click in sortClicks)
        {
            click.onSort = OnSort;
        }
    }

    private void OnSort(CardSortClick click, CardSortType type)
    {
        foreach (CardSortClick item in sortClicks)
        {
            // Every sort button except the clicked one is reset, and all of them are unlocked,
            // before the list is re-sorted.
            if (item != click)
            {
                item.Reset();
            }
            item.UnLock();
        }
        RoleCardHelper.SortCardList(_cardlist, type);
        // Returns to the first page because the old page index would point into a reordered list.
        curPage = 0;
        RefreshShowList();
    }

    public void RefreshSelectList()
    {
    }

    /// <summary>
    /// Reads the full list, so a hero picked on another page is counted too.
    /// </summary>
    public List<RoleCard> selectList
    {
        get
        {
            List<RoleCard> list = new List<RoleCard>();
            foreach (RoleCardSelect item in _cardlist)
            {
                if (item.selected)
                {
                    list.Add(item.card);
                }
            }
            return list;
        }
    }

    /// <summary>
    /// True once the ticked count reaches the limit; with a limit of 1, a single tick makes it
    /// true.
    /// </summary>
    public bool IsMaxSelect { get { return selectList.Count >= _maxSelectNum; } }

    private void OnClickEnter(GameObject obj)
    {
        // Nothing happens when the rent fails; the panel stays as it is.
        BabelDataManager.RentPlayer(selectList, (rentok) =>
        {
            if (rentok)
            {
                // The rent-hire panel opens with one null argument, and this panel is hidden only
                // inside its ready callback.
                rentHireUI.TryOpen(new object[] { null }, (vui) =>
                {
                    SetShow(false);
                    vui.SetShow(true);
                });
            }
        });
    }

    private void Refresh()
    {
        RefreshShowList();
    }

    protected override void RefreshShowList()
    {
        base.RefreshMaxPage(_cardlist.Count);
        DestroyItem();
        // The template row is switched on only while clones are made, so each copy starts active,
        // and it is hidden again after the loop.
        showItem.gameObject.SetActive(true);
        // Page window: with a page size of 8 and curPage 2, indices 16 to 23 are shown, and the
        // loop stops early at the end of the list.
        int showindex = curPage * Global.MAX_PAGE_SHOW;
        for (int end = showindex + Global.MAX_PAGE_SHOW, i = showindex; i < end; i++)
        {
            if (i >= _cardlist.Count)
            {
                break;
            }
            RoleCardSelect ci = _cardlist[i];
            GameObject oitem = PrefabHelper.InstantiatePrefab(showItem.gameObject, listShowGrid.gameObject);
            SelectRentItemCog cogitem = oitem.GetComponent<SelectRentItemCog>();
            cogitem.BeginMove(i);
            cogitem.SetInfo(ci);
            _cardshowlist.Add(cogitem);
        }
        showItem.gameObject.SetActive(false);
        // Tells the grid to lay out the new rows.
        listShowGrid.repositionNow = true;
    }

    public override void DestroyItem()
    {
        foreach (SelectRentItemCog item in _cardshowlist)
        {
            item.DelThis();
        }
        _cardshowlist.Clear();
    }

    protected override void OnTryOpen(object[] objs, opencallback callback)
    {
        _maxSelectNum = BabelDataManager.RentLimit;
        _cardlist.Clear();
        List<RoleCard> list = Global.GetInstance().rolecards.dataList;
        foreach (RoleCard item in list)
        {
            // Main cards and cards already out on rent never enter the choice list.
            if(item.isMainCard)
            {
                continue;
            }

            if (item.Renting)
            {
                continue;
            }

            _cardlist.Add(new RoleCardSelect(item));
        }
        // Rows are built before the base open step is called.
        Refresh();
        base.OnTryOpen(objs, callback);
    }
}
