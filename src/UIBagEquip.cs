/*
 * The equipment tab, with the same paging, sorting and pooled-row flow as the card tab, but over
 * every EquipCard, wrapped as EquipCardSelect and sorted by EquipLvUp by default. Both sell
 * buttons go through Sell, which shows one confirmation. On confirm, Sell sends SaleBags with
 * false and rebuilds the list on success. The selectList and FastSellList getters refill the
 * shared sellPrice, sellID and hasHight fields that Sell reads, so a getter must run right before
 * Sell.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIBagEquip : UIList
{
    public UIBagEquipItem showItem;
    public UIGrid listShowGrid;
    public CardSortClick[] sortClicks;
    public UIBuyMessage uiMessage;
    public UILabel labBagCount;
    public GameObject btnFastSell;
    public GameObject btnSell;
    private int sellPrice;
    private bool hasHight;
    protected List<EquipCardSelect> _cardlist = new List<EquipCardSelect>();
    private List<UIBagEquipItem> _cardshowlist = new List<UIBagEquipItem>();
    private CardSortType _nowType = CardSortType.EquipLvUp;
    private string bigtips = "其中包含 [ff3600]高级物品[-]，";
    private string sellStr = "[4d2d09]将出售装备 [ff3600]{0}[-] 个，可获得银两 [ff3600]{1}[-]，{2}是否确定出售？[-]";
    /// <summary>
    /// This template has no {2} slot, so string.Format ignores the bigtips or empty argument passed
    /// to it.
    /// </summary>
    private string sellFastStr = "[4d2d09]将出售 [ff3600]蓝色品质[-] 装备 [ff3600]{0}[-] 个，可获得银两 [ff3600]{1}[-]，是否确定出售？[-]";
    private string sellID = string.Empty;

    protected override void OnTryOpen(object[] objs, UIBase.opencallback callback)
    {
        for (int i = 0; i < sortClicks.Length; i++)
        {
            sortClicks[i].onSort = OnSort;
        }
        UIEventListener.Get(btnFastSell).onClick = go => FastSell();
        UIEventListener.Get(btnSell).onClick = go => SellList();
        curPage = 0;
        // Each open returns to the first page in the default equipment sort.
        _nowType = CardSortType.EquipLvUp;
        Refresh();
        base.OnTryOpen(objs, callback);
    }

    private void OnSort(CardSortClick click, CardSortType type)
    {
        foreach (CardSortClick sortClick in sortClicks)
        {
            if (sortClick != click)
            {
                sortClick.Reset();
            }
            sortClick.UnLock();
        }
        _nowType = type;
        EquipCardHelper.SortCardList(_cardlist, type);
        curPage = 0;
        RefreshShowList();
    }

    public void Refresh()
    {
        User user = Global.GetInstance().user;
        labBagCount.text = user.bagCount + "/" + user.maxBagCount;
        List<EquipCard> cards = Global.GetInstance().equipcards.dataList;
        _cardlist = new List<EquipCardSelect>();
        if (cards != null)
        {
            foreach (EquipCard card in cards)
            {
                // No filtering is done here: equipped items are listed too, and their rows block
                // selection.
                _cardlist.Add(new EquipCardSelect(card));
            }
        }
        EquipCardHelper.SortCardList(_cardlist, _nowType);
        RefreshShowList();
    }

    /// <summary>
    /// Pooled paging: existing rows are reused in order and new ones built only when more are
    /// needed; leftover rows stay hidden by DestroyItem.
    /// </summary>
    protected override void RefreshShowList()
    {
        base.RefreshMaxPage(_cardlist.Count);
        DestroyItem();
        showItem.gameObject.SetActive(true);
        int start = curPage * Global.MAX_PAGE_SHOW;
        int end = start + Global.MAX_PAGE_SHOW;
        int reuseIndex = 0;
        for (int i = start; i < end; i++)
        {
            if (i >= _cardlist.Count)
            {
                break;
            }
            EquipCardSelect card = _cardlist[i];
            UIBagEquipItem item;
            if (reuseIndex < _cardshowlist.Count)
            {
                item = _cardshowlist[reuseIndex];
                reuseIndex++;
                item.gameObject.SetActive(true);
            }
            else
            {
                GameObject obj = PrefabHelper.InstantiatePrefab(showItem.gameObject, listShowGrid.gameObject);
                item = obj.GetComponent<UIBagEquipItem>();
                _cardshowlist.Add(item);
                reuseIndex++;
            }
            item.BeginMove(i);
            item.SetInfo(card);
        }
        showItem.gameObject.SetActive(false);
        listScroll.gameObject.transform.localPosition = Vector3.zero;
        listShowGrid.repositionNow = true;
    }

    public override void DestroyItem()
    {
        foreach (UIBagEquipItem item in _cardshowlist)
        {
            item.DelActive();
        }
    }

    private void SellList()
    {
        List<EquipCard> list = selectList;
        if (list.Count > 0)
        {
            Sell(list, sellStr);
        }
        else
        {
            UIAlter.ShowInfo("请选择要出售的装备");
        }
    }

    private void FastSell()
    {
        List<EquipCard> list = FastSellList;
        // Unlike the card tab, an empty fast-sell list stops here with a message and shows no
        // dialog.
        if (list.Count > 0)
        {
            Sell(list, sellFastStr);
        }
        else
        {
            UIAlter.ShowInfo("已经没有 [00ffff]蓝色品质[-] 的装备");
        }
    }

    private void Sell(List<EquipCard> slt, string tips)
    {
        uiMessage.labMessage.pivot = UIWidget.Pivot.Center;
        string message = hasHight
            ? string.Format(tips, slt.Count, sellPrice, bigtips)
            : string.Format(tips, slt.Count, sellPrice, string.Empty);
        uiMessage.Load(message, () =>
        {
            uiMessage.Close();
            UIAlter.Open(UIAlter.AlterType.Loading);
            // sellID was built by the getter that ran just before Sell.
            NetManager.SaleBags(MonoMainScene.mono, sellID, false, isFinish =>
            {
                if (isFinish)
                {
                    // The success message goes through UIAlter.Open, using the current alert's
                    // DefaultTitle.
                    UIAlter.Open(UIAlter.nowAlter.DefaultTitle, "出售成功\n获得 [ff3600]" + sellPrice + "[-] 银两", UIAlter.AlterICO.Arrow);
                    Refresh();
                }
                else
                {
                    UIAlter.Open(UIAlter.AlterType.LoadFail);
                }
            });
        }, true);
    }

    public List<EquipCard> selectList
    {
        get
        {
            hasHight = false;
            sellPrice = 0;
            sellID = string.Empty;
            List<EquipCard> list = new List<EquipCard>();
            _cardlist.ForEach(cog =>
            {
                if (cog.selected)
                {
                    list.Add(cog.card);
                    sellID = sellID + cog.card.ID + ",";
                    // The price comes from EquipCardHelper.GetSellMoney, not from a field on the
                    // card.
                    sellPrice += EquipCardHelper.GetSellMoney(cog.card);
                    if ((int)cog.card.GetBorderType() >= 4)
                    {
                        hasHight = true;
                    }
                }
            });
            return list;
        }
    }

    public List<EquipCard> FastSellList
    {
        get
        {
            hasHight = false;
            sellPrice = 0;
            sellID = string.Empty;
            List<EquipCard> list = new List<EquipCard>();
            int qua = Global.GetInstance().gameConfigData.FastSellQuality;
            _cardlist.ForEach(cog =>
            {
                // Fast sell takes only idle (unequipped) items whose quality is at most the
                // configured FastSellQuality.
                if (cog.card.Quality <= qua && cog.card.isidle)
                {
                    // Main-character equipment is included only above level 24. Level 24 leaves it
                    // out and level 25 includes it, the same threshold the row's checkbox uses.
                    if (Global.GetInstance().user.lv > 24 || !cog.card.IsMainCardUse)
                    {
                        list.Add(cog.card);
                        sellID = sellID + cog.card.ID + ",";
                        // If GetSellMoney throws, the item stays in the list but adds nothing to
                        // sellPrice.
                        try
                        {
                            sellPrice += EquipCardHelper.GetSellMoney(cog.card);
                        }
                        catch
                        {
                        }
                    }
                }
            });
            return list;
        }
    }
}
