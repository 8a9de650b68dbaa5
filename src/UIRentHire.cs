/*
 * Rent management panel. It fetches rent info from the server on every open, then lists the
 * player's rentable cards with the strongest first and shows the current rent entries. Ticking
 * cards and pressing enter rents them; reclaiming an entry goes through a confirm tip and a delete
 * request. After any successful request, Refresh rebuilds both lists from BabelDataManager and the
 * global card list, and rows are destroyed when the panel is disabled.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

//每次打开都刷新
public class UIRentHire : UIList
{
    public UIGrid listShowGrid;
    public SelectRentItemCog showItem;
    public UIBaseTab tab;
    public GameObject enterBtn;
    public List<RentItemCog> rentList = new List<RentItemCog>();
    public RentTips tips;
    private RentHireInfoData data;
    private List<SelectRentItemCog> _cardshowlist = new List<SelectRentItemCog>();
    private List<RoleCardSelect> _cardlist = new List<RoleCardSelect>();
    private int _maxSelectNum;

    protected override void Awake()
    {
        base.Awake();
        UIEventListener.Get(enterBtn).onClick = OnRent;
        tab.OnTabEnable = OnTabEnabled;
    }

    protected override void OnTryOpen(object[] objs, opencallback callback)
    {
        // The limit is set before the request and again in Refresh.
        _maxSelectNum = BabelDataManager.RentLimit;
        BabelDataManager.GetRentInfo((getok) =>
        {
            if (getok)
            {
                data = BabelDataManager.rentHireInfo;
                Refresh();
                base.OnTryOpen(objs, callback);
            }
            else
            {
                // On a failed fetch the callback gets null, and the base open never runs.
                callback(null);
            }
        });
    }

    private void Refresh()
    {
        _maxSelectNum = BabelDataManager.RentLimit;
        data = BabelDataManager.rentHireInfo;
        _cardlist.Clear();
        List<RoleCard> list = Global.GetInstance().rolecards.dataList;
        foreach (RoleCard item in list)
        {
            // Main cards, cards already renting and cards that cannot be rented are skipped.
            if(item.isMainCard)
            {
                continue;
            }

            if (item.Renting)
            {
                continue;
            }
            if(!item.CanRent)
            {
                continue;
            }
            _cardlist.Add(new RoleCardSelect(item));
        }
        _cardlist.Sort(CardListSort);
        RefreshShowList();
        RefreshRent();
    }

    /// <summary>
    /// Orders by Force, then Level, then Quality, then ID, all descending; returning 1 places s1
    /// after s2. With two cards at Force 500 and levels 30 and 40, the level 40 card comes first.
    /// Cards equal on all four give 0.
    /// </summary>
    private int CardListSort(RoleCardSelect s1,RoleCardSelect s2)
    {
        if(s1.card.Force < s2.card.Force)
        {
            return 1;
        }
        else if(s1.card.Force > s2.card.Force)
        {
            return -1;
        }
        else
        {
            if (s1.card.Level < s2.card.Level)
            {
                return 1;
            }
            else if (s1.card.Level > s2.card.Level)
            {
                return -1;
            }
            else
            {
                if (s1.card.Quality < s2.card.Quality)
                {
                    return 1;
                }
                else if (s1.card.Quality > s2.card.Quality)
                {
                    return -1;
                }
                else
                {
                    if (s1.card.ID < s2.card.ID)
                    {
                        return 1;
                    }
                    else if (s1.card.ID > s2.card.ID)
                    {
                        return -1;
                    }
                }
            }
        }
        return 0;
    }

    private void OnTabEnabled()
    {
        // When a tab is enabled, this component's OnEnable runs again.
        OnEnable();
    }

    private void OnTabDisabled()
    {
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        // Rows are destroyed when the panel is disabled and rebuilt by the next Refresh.
        DestroyItem();
    }

    protected override void RefreshShowList()
    {
        base.RefreshMaxPage(_cardlist.Count);
        DestroyItem();
        showItem.gameObject.SetActive(true);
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

    public void RefreshSelectList()
    {
    }

    public bool IsMaxSelect { get { return selectList.Count >= _maxSelectNum; } }
    public List<RoleCard> selectList
    {
        get
        {
            List<RoleCard> list = new List<RoleCard>();
            // This reads the full list, so picks on other pages are counted too.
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

    private void RefreshRent()
    {
        // Each rent slot takes the matching server entry, or null when there are fewer entries
        // than slots; entries beyond the slot count are not shown.
        for (int i = 0; i < rentList.Count; i++)
        {
            if (i < data.rentList.Count)
            {
                rentList[i].SetInfo(data.rentList[i]);
            }
            else
            {
                rentList[i].SetInfo(null);
            }
        }

        RefreshSelectList();
    }

    public void OnReagin(RentItem item)
    {
        // The tip shows the entry's rent time and Gain; confirming closes the tip and removes the
        // entry on the server.
        tips.LoadRent(item.ToRentTimeString(), item.Gain, () =>
        {
            tips.Close();
            BabelDataManager.DelRentPlayer(item, (isok) =>
            {
                if (isok)
                {
                    Refresh();
                }
            });
        });
    }

    private void OnRent(GameObject obj)
    {
        // Rents every ticked card on any page; on success both lists are rebuilt from current
        // data.
        BabelDataManager.RentPlayer(selectList, (rentok) =>
        {
            if (rentok)
            {
                Refresh();
            }
        });
    }
}
