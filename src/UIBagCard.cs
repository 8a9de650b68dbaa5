/*
 * Lists the player's role cards, except the main card, in pages of Global.MAX_PAGE_SHOW, with
 * selectable rows and two ways to sell. Refresh rebuilds _cardlist as RoleCardSelect wrappers from
 * Global data, sorts it by the current sort type and redraws the page. The sort buttons re-sort
 * the list without reloading it. The selectList and FastSellList getters return the cards to sell
 * and also reset and refill the shared sellPrice, sellID and hasHight fields. The confirmation
 * text and the SaleBags request therefore use the values from the most recent getter call.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIBagCard : UIList
{
    public UIBagCardItem showItem;
    public UIGrid listShowGrid;
    public UILabel labBagCount;
    public CardSortClick[] sortClicks;
    public UIBuyMessage uiMessage;
    public UIBagCardMessage uiBCMessage;
    public GameObject btnFastSell;
    public GameObject btnSell;
    /// <summary>
    /// Total sale price of the list computed last by a getter.
    /// </summary>
    private int sellPrice;
    /// <summary>
    /// Set by selectList when a selected card's border type is 4 or higher. It switches on the
    /// bigtips warning.
    /// </summary>
    private bool hasHight;
    /// <summary>
    /// These wrappers carry each card's selected flag. The list is recreated on every Refresh, so
    /// earlier selections are dropped then.
    /// </summary>
    protected List<RoleCardSelect> _cardlist = new List<RoleCardSelect>();
    /// <summary>
    /// Pool of row objects that is reused across pages and refreshes.
    /// </summary>
    private List<UIBagCardItem> _cardshowlist = new List<UIBagCardItem>();
    private CardSortType _nowType = CardSortType.FightQualityLvPowerID;
    /// <summary>
    /// Inserted as the {2} argument of sellStr when hasHight is set.
    /// </summary>
    private string bigtips = "其中包含 [ff3600]高级物品[-]，";
    private string sellStr = "[4d2d09]将出售神将 [ff3600]{0}[-] 个，可获得银两 [ff3600]{1}[-]，{2}是否确定出售？[-]";
    /// <summary>
    /// Its {2} is filled with sellNBFastStr or left empty, depending on isBule.
    /// </summary>
    private string sellFastStr = "[4d2d09]将出售{2}神将 [ff3600]{0}[-] 个，可获得银两\r\n        [ff3600]{1}[-]，是否确定出售？[-]";
    private string sellNBFastStr = " [ff3600]宝箱系列[-] ";
    /// <summary>
    /// Comma-separated card IDs with a trailing comma. For example, cards 5 and 9 give "5,9,".
    /// </summary>
    private string sellID = string.Empty;

    protected override void OnTryOpen(object[] objs, UIBase.opencallback callback)
    {
        // Handlers are assigned with "=", so opening the panel again replaces them instead of
        // stacking them.
        for (int i = 0; i < sortClicks.Length; i++)
        {
            sortClicks[i].onSort = OnSort;
        }
        UIEventListener.Get(btnFastSell).onClick = go => FastSell();
        UIEventListener.Get(btnSell).onClick = go => SellList();
        // Each open starts on the first page in the default sort order.
        curPage = 0;
        _nowType = CardSortType.FightQualityLvPowerID;
        Refresh();
        base.OnTryOpen(objs, callback);
    }

    private void OnSort(CardSortClick click, CardSortType type)
    {
        // Every sort button except the clicked one is reset, and all of them are unlocked.
        foreach (CardSortClick sortClick in sortClicks)
        {
            if (sortClick != click)
            {
                sortClick.Reset();
            }
            sortClick.UnLock();
        }
        _nowType = type;
        // Sorts the existing wrappers in place, so selections survive a re-sort. The page then
        // goes back to 0.
        RoleCardHelper.SortCardList(_cardlist, type);
        curPage = 0;
        RefreshShowList();
    }

    public void Refresh()
    {
        User user = Global.GetInstance().user;
        // Shows "used/max", for example "37/60".
        labBagCount.text = user.bagCount + "/" + user.maxBagCount;
        List<RoleCard> cards = Global.GetInstance().rolecards.dataList;
        _cardlist = new List<RoleCardSelect>();
        if (cards != null)
        {
            foreach (RoleCard card in cards)
            {
                // The main card is left out, so it can never be shown or sold here.
                if (!card.isMainCard)
                {
                    _cardlist.Add(new RoleCardSelect(card));
                }
            }
        }
        RoleCardHelper.SortCardList(_cardlist, _nowType);
        RefreshShowList();
    }

    protected override void RefreshShowList()
    {
        // The page count is computed from the full list before drawing.
        base.RefreshMaxPage(_cardlist.Count);
        // Hides every pooled row first. Rows not needed for this page stay hidden.
        DestroyItem();
        // The template is active only during the loop, while clones are made from it.
        showItem.gameObject.SetActive(true);
        // If MAX_PAGE_SHOW were 10, page 2 would cover indices 20 to 29, stopping early at the end
        // of the list.
        int start = curPage * Global.MAX_PAGE_SHOW;
        int end = start + Global.MAX_PAGE_SHOW;
        int reuseIndex = 0;
        for (int i = start; i < end; i++)
        {
            if (i >= _cardlist.Count)
            {
                break;
            }
            RoleCardSelect card = _cardlist[i];
            UIBagCardItem item;
            // Existing rows are reused in order; new rows are built only when more are needed.
            if (reuseIndex < _cardshowlist.Count)
            {
                item = _cardshowlist[reuseIndex];
                reuseIndex++;
                item.gameObject.SetActive(true);
            }
            else
            {
                GameObject obj = PrefabHelper.InstantiatePrefab(showItem.gameObject, listShowGrid.gameObject);
                item = obj.GetComponent<UIBagCardItem>();
                _cardshowlist.Add(item);
                reuseIndex++;
            }
            // BeginMove receives the card's index in the whole list, not its position on the page.
            item.BeginMove(i);
            item.SetInfo(card);
        }
        showItem.gameObject.SetActive(false);
        // Scrolls back to the top after the page is redrawn.
        listScroll.gameObject.transform.localPosition = Vector3.zero;
        listShowGrid.repositionNow = true;
    }

    public override void DestroyItem()
    {
        foreach (UIBagCardItem item in _cardshowlist)
        {
            item.DelActive();
        }
    }

    private void SellList()
    {
        // The getter also fills sellPrice, sellID and hasHight, which Sell and SellBack then read.
        List<RoleCard> list = selectList;
        if (list.Count > 0)
        {
            Sell(list, sellStr);
        }
        else
        {
            UIAlter.ShowInfo("请选择要出售的神将");
        }
    }

    private void FastSell()
    {
        List<RoleCard> list = FastSellList;
        // Unlike SellList, this opens the dialog even when the list is empty. The dialog then
        // shows the "none available" text, and confirming sells nothing.
        SellFast(list);
    }

    private void SellFast(List<RoleCard> slt)
    {
        uiBCMessage.labMessage.pivot = UIWidget.Pivot.Center;
        // The toggle callback recomputes FastSellList and reassigns the captured slt. The confirm
        // callback therefore sells the list that matches the current toggle state.
        uiBCMessage.Load(RefershStr(slt), () =>
        {
            uiBCMessage.Close();
            if (slt.Count > 0)
            {
                SellBack(slt);
            }
        }, isCk =>
        {
            slt = FastSellList;
            uiBCMessage.labMessage.text = RefershStr(slt);
        }, true);
    }

    private string RefershStr(List<RoleCard> slt)
    {
        string str = sellFastStr;
        // The sellPrice used here comes from the FastSellList call made just before.
        if (slt.Count > 0)
        {
            // When isBule is true the chest-series text is left out. When it is false,
            // sellNBFastStr is inserted.
            str = UIBagCardMessage.isBule
                ? string.Format(str, slt.Count, sellPrice, string.Empty)
                : string.Format(str, slt.Count, sellPrice, sellNBFastStr);
        }
        else
        {
            str = "[4d2d09]没有 [ff3600]可快速出售[-] 的神将[-]";
        }
        return str;
    }

    private void Sell(List<RoleCard> slt, string tips)
    {
        uiMessage.labMessage.pivot = UIWidget.Pivot.Center;
        // When hasHight is set, bigtips fills the {2} slot of the template.
        string message = hasHight
            ? string.Format(tips, slt.Count, sellPrice, bigtips)
            : string.Format(tips, slt.Count, sellPrice, string.Empty);
        uiMessage.Load(message, () =>
        {
            uiMessage.Close();
            SellBack(slt);
        }, true);
    }

    private void SellBack(List<RoleCard> slt)
    {
        UIAlter.Open(UIAlter.AlterType.Loading);
        // sellID comes from the last getter call. Card sales pass true, while the equipment tab
        // passes false.
        NetManager.SaleBags(MonoMainScene.mono, sellID, true, isFinish =>
        {
            if (isFinish)
            {
                foreach (RoleCard card in slt)
                {
                    // Equipment worn by each sold card is detached locally (HeroID 0, State 1)
                    // before Refresh rebuilds the list.
                    List<EquipCard> equips = Global.GetInstance().equipcards.FindEquipListByCard(card);
                    foreach (EquipCard equip in equips)
                    {
                        equip.HeroID = 0;
                        equip.State = 1;
                    }
                }
                UIAlter.ShowInfo("出售成功\n获得[ff3600] " + sellPrice + " [-]银两");
                Refresh();
            }
            else
            {
                UIAlter.Open(UIAlter.AlterType.LoadFail);
            }
        });
    }

    public List<RoleCard> selectList
    {
        get
        {
            // Reading this property has side effects: it resets and refills the shared sale fields
            // every time.
            hasHight = false;
            sellPrice = 0;
            sellID = string.Empty;
            List<RoleCard> list = new List<RoleCard>();
            _cardlist.ForEach(cog =>
            {
                if (cog.selected)
                {
                    list.Add(cog.card);
                    sellID = sellID + cog.card.ID + ",";
                    sellPrice += cog.card.SalePrice;
                    // Border types 4 and above count as high-grade for the warning text.
                    if ((int)cog.card.GetBorderType() >= 4)
                    {
                        hasHight = true;
                    }
                }
            });
            return list;
        }
    }

    public List<RoleCard> FastSellList
    {
        get
        {
            // This getter resets hasHight but never sets it.
            hasHight = false;
            sellPrice = 0;
            sellID = string.Empty;
            List<RoleCard> list = new List<RoleCard>();
            int qua = Global.GetInstance().gameConfigData.FastSellQuality;
            _cardlist.ForEach(cog =>
            {
                // With blue on, every card up to FastSellQuality qualifies; otherwise only quality
                // 0. Money cards always qualify. Rented cards and cards fielded in any team,
                // dungeons included, are never included.
                if ((UIBagCardMessage.isBule ? cog.card.Quality <= qua : cog.card.Quality == 0) || cog.card.cardType == E_CardType.MoneyCard)
                {
                    if (!cog.card.Renting && !cog.card.isRealFight)
                    {
                        list.Add(cog.card);
                        // Builds sellID in the same comma-separated format as selectList.
                        sellID = sellID + cog.card.ID + ",";
                        sellPrice += cog.card.SalePrice;
                    }
                }
            });
            return list;
        }
    }
}
