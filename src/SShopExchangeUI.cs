/*
 * Drives the exchange panel with three tabs: card chips, equipment chips and gems. Opening first
 * loads chip data from the network when either chip list is empty, then selects the card tab. Each
 * tab switch runs GetChipsList, which rebuilds the matching list and pages it into pooled
 * ChipsItemUI rows. Single exchanges go through exchangeMsg and bulk ones through
 * FastExchangeList, whose getter writes totals into shared fields that RefershStr and ExchangeBack
 * read, so the getter must run before either. Every successful exchange reloads the current tab.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 念刻兑换界面控制脚本
/// </summary>
public class SShopExchangeUI : UIList
{
    public UISShopDanMsg exchangeMsg;
    /// <summary>
    /// 碎片展示条目
    /// </summary>
    public ChipsItemUI showItem;
    /// <summary>
    /// 展示列表
    /// </summary>
    private List<ChipsItemUI> _showList = new List<ChipsItemUI>();

    /// <summary>
    /// 神将碎片
    /// </summary>
    private List<CardMaterial> _cardChips = new List<CardMaterial>();

    /// <summary>
    /// 装备碎片
    /// </summary>
    private List<CardMaterial> _equipChips = new List<CardMaterial>();

    /// <summary>
    /// 宝石
    /// </summary>
    private List<CardMaterial> _gems = new List<CardMaterial>();

    /// <summary>
    /// 用于展示的碎片
    /// </summary>
    private List<CardMaterial> _showChips = new List<CardMaterial>();

    public UIGrid listShowGrid;
    public UIToggle cardChipsBtn;
    public UIToggle equipChipsBtn;
    public UIToggle runeBtn;
    public UILabel userDan;

    // 快速兑换按钮
    public GameObject BtnChange;

    /// <summary>
    /// 当前菜单显示状态
    /// </summary>
    private BtnExchangeType exchangeType;

    /// <summary>
    /// Bulk-exchange message template: {0} receives chipsCount, {1} receives exchangePrice, and
    /// RefershStr always fills {2} with an empty string. The click handler in Start replaces the
    /// template for the card and equipment tabs.
    /// </summary>
    private string sellFastStr = "[4d2d09]将兑换{2}神将碎片 [ff3600]{0}[-] 个，可获得元丹\\n[ff3600]{1}[-]，是否确定兑换[-]";

    /// <summary>
    /// 兑换返回参数
    /// </summary>
    private string exchangeStr = string.Empty;

    /// <summary>
    /// 总计兑换数量
    /// </summary>
    private int chipsCount;

    /// <summary>
    /// 兑换价格
    /// </summary>
    private int exchangePrice;

    /// <summary>
    /// Confirmation dialog for bulk exchange; its labMessage is rewritten whenever the qualifying
    /// list is recomputed.
    /// </summary>
    public UIBagCardMessage uiBCMessage;

    /// <summary>
    /// Each toggle handler sets the tab first and only then syncs the three toggle values, because
    /// RefreshBtn reads exchangeType.
    /// </summary>
    void Start()
    {
        // 默认为神将兑换
        exchangeType = BtnExchangeType.CardChips;
        UIEventListener.Get(cardChipsBtn.gameObject).onClick = (GameObject obj1) =>
        {
            OnChangeState(BtnExchangeType.CardChips);
            RefreshBtn();
        };
        UIEventListener.Get(equipChipsBtn.gameObject).onClick = (GameObject obj2) =>
        {
            OnChangeState(BtnExchangeType.EquipChips);
            RefreshBtn();
        };
        UIEventListener.Get(runeBtn.gameObject).onClick = (GameObject obj2) =>
        {
            OnChangeState(BtnExchangeType.Gem);
            RefreshBtn();
        };

        // 快速兑换
        UIEventListener.Get(BtnChange.gameObject).onClick = (GameObject obj3) =>
        {
            // Chooses the card or equipment wording of the confirmation. On the gem tab the button
            // is hidden by RefreshBtn, and the template is left as it is.
            if (exchangeType == BtnExchangeType.CardChips)
            {
                sellFastStr = "[4d2d09]将兑换{2}神将碎片 [ff3600]{0}[-] 个，可获得元丹\\n  [ff3600]{1}[-]，是否确定兑换[-]";
            }
            else if (exchangeType == BtnExchangeType.EquipChips)
            {
                sellFastStr = "[4d2d09]将兑换{2}装备碎片 [ff3600]{0}[-] 个，可获得元丹\\n  [ff3600]{1}[-]，是否确定兑换[-]";
            }
            FastExchange();
        };
    }

    /// <summary>
    /// 点击切换菜单
    /// </summary>
    private void OnChangeState(BtnExchangeType type)
    {
        exchangeType = type;
        // The page resets to 0 so that a shorter list on the new tab is not shown from a page past
        // its end.
        curPage = 0;
        GetChipsList();
    }

    /// <summary>
    /// Single-item exchange: exchangeMsg handles the confirmation, and its callback reloads the
    /// current tab so counts and the dan total are redrawn.
    /// </summary>
    public void OnExchange(CardMaterial chipItem)
    {
        exchangeMsg.Open(chipItem, () =>
        {
            GetChipsList();
        });
    }

    /// <summary>
    /// _showChips is assigned one of these lists by reference, so clearing them also empties what
    /// is displayed until GetChipsList refills it.
    /// </summary>
    public void Clear()
    {
        _cardChips.Clear();
        _equipChips.Clear();
        _showChips.Clear();
        _gems.Clear();
    }


    void Refresh()
    {
        RefreshShowList();
    }

    /// <summary>
    /// The page count is updated and every pooled row is hidden before anything is drawn. An empty
    /// list therefore leaves the grid blank, while the dan label still updates.
    /// </summary>
    protected override void RefreshShowList()
    {
        base.RefreshMaxPage(this._showChips.Count);
        DestroyItem();
        userDan.text = Global.GetInstance().user.dan.ToString();
        if (_showChips == null || _showChips.Count == 0)
        {
            return;
        }

        // The template is activated while clones are made so new rows start active, and it is
        // hidden again after the loop.
        showItem.gameObject.SetActive(true);
        // The visible window runs from curPage*MAX_PAGE_SHOW up to, but not including, that value
        // plus MAX_PAGE_SHOW. With MAX_PAGE_SHOW of 8, page 1 shows indices 8 to 15 and stops
        // early at the end of the list.
        int index1 = curPage * Global.MAX_PAGE_SHOW;
        int index2 = index1 + Global.MAX_PAGE_SHOW;
        int bagIndex = 0;
        for (int i = index1; i < index2; i++)
        {
            if (i >= _showChips.Count)
            {
                break;
            }

            CardMaterial chipsItem = this._showChips[i];
            ChipsItemUI ccui;
            // Existing rows are reused in order; new rows are built only when more are needed.
            if (bagIndex < _showList.Count)
            {
                ccui = _showList[bagIndex];
                bagIndex++;
                ccui.gameObject.SetActive(true);
            }
            else
            {
                GameObject obj = PrefabHelper.InstantiatePrefab(showItem.gameObject, listShowGrid.gameObject);
                ccui = obj.GetComponent<ChipsItemUI>();
                _showList.Add(ccui);
                bagIndex++;
            }
            // Each row receives its absolute list index, both for BeginMove and as its object
            // name.
            ccui.BeginMove(i);
            ccui.gameObject.name = i.ToString();
            ccui.SetInfo(chipsItem);
        }
        showItem.gameObject.SetActive(false);

        // The scroll view is reset to its origin, and the grid lays out the newly activated rows
        // on its next update.
        listScroll.gameObject.transform.localPosition = Vector3.zero;
        listShowGrid.repositionNow = true;
    }

    /// <summary>
    /// Rows are hidden when the panel is disabled but stay in _showList for reuse.
    /// </summary>
    protected override void OnDisable()
    {
        DestroyItem();
        base.OnDisable();
    }

    public override void DestroyItem()
    {
        foreach (ChipsItemUI item in _showList)
        {
            item.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The tab selection and base open run only after chip data is available. When a load is needed
    /// they wait for it to succeed, and a failed load shows an info message instead.
    /// </summary>
    protected override void OnTryOpen(object[] objs, opencallback callback)
    {
        if (MaterialManager.GetInstance().CardChips.Count == 0
            || MaterialManager.GetInstance().EquipChips.Count == 0)
        {
            UIAlter.Open();
            MaterialManager.LoadNetChip(MonoMainScene.mono, (bool isSuccess) =>
            {
                if (isSuccess)
                {
                    UIAlter.Close();
                    // OnChangeState fills the list before base.OnTryOpen shows the panel;
                    // RefreshBtn then syncs the toggles.
                    OnChangeState(BtnExchangeType.CardChips);
                    base.OnTryOpen(objs, callback);
                    RefreshBtn();
                }
                else
                {
                    UIAlter.ShowInfo("加载失败，请检查网络是否正常");
                }
            });
        }
        else
        {
            OnChangeState(BtnExchangeType.CardChips);
            base.OnTryOpen(objs, callback);
            RefreshBtn();
        }
    }

    /// <summary>
    /// Only the selected toggle is set true. The bulk-exchange button is shown on both chip tabs
    /// and hidden on the gem tab.
    /// </summary>
    void RefreshBtn()
    {
        switch (exchangeType)
        {
            case BtnExchangeType.CardChips:
                equipChipsBtn.value = false;
                runeBtn.value = false;
                cardChipsBtn.value = true;
                BtnChange.SetActive(true);
                break;

            case BtnExchangeType.EquipChips:
                cardChipsBtn.value = false;
                runeBtn.value = false;
                equipChipsBtn.value = true;
                BtnChange.SetActive(true);
                break;
            case BtnExchangeType.Gem:
                equipChipsBtn.value = false;
                cardChipsBtn.value = false;
                runeBtn.value = true;
                BtnChange.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// Rebuilds the list for the current tab from MaterialManager and redraws it. On both chip tabs
    /// the universal chip, when GetUnivChip returns one, goes first, followed by the manager's list
    /// sorted with ChipsSort.
    /// </summary>
    private void GetChipsList()
    {
        Clear();
        switch (exchangeType)
        {
            case BtnExchangeType.CardChips:
                CardMaterial ccm = MaterialManager.GetUnivChip(true);
                if (ccm != null)
                {
                    this._cardChips.Add(ccm);
                }
                var ccList = MaterialManager.GetInstance().CardChips;
                if (ccList != null && ccList.Count != 0)
                {
                    // Sort reorders MaterialManager's own list in place, not a copy.
                    ccList.Sort(ChipsSort);
                    foreach (var item in ccList)
                        this._cardChips.Add(item);
                }
                // _showChips now refers to the same list object as _cardChips.
                this._showChips = this._cardChips;
                break;
            case BtnExchangeType.EquipChips:
                CardMaterial ecm = MaterialManager.GetUnivChip(false);
                if (ecm != null)
                {
                    this._equipChips.Add(ecm);
                }
                var ecList = MaterialManager.GetInstance().EquipChips;
                if (ecList != null && ecList.Count != 0)
                {
                    ecList.Sort(ChipsSort);
                    foreach (var item in ecList)
                        this._equipChips.Add(item);
                }
                this._showChips = this._equipChips;
                break;
            case BtnExchangeType.Gem:
                // Gem tab order: a LingYuItem for the user's lingYuPoint when it is positive, then
                // all Gems, then card materials whose StaticID divided by 10000 is 84 or 85.
                // StaticID 850017 gives 85 and is included; 830017 gives 83 and is not.
                var lingyu = Global.GetInstance().user.lingYuPoint;
                if (lingyu > 0)
                {
                    var item = new LingYuItem(0, 860001, lingyu);
                    this._gems.Add(item);
                }
                var gemList = MaterialManager.GetInstance().Gems;
                if (gemList != null && gemList.Count != 0)
                {
                    foreach (var item in gemList)
                        this._gems.Add(item);
                }
                var list = MaterialManager.GetInstance().CardMaterials;
                foreach (var item in list)
                {
                    var itemType = item.StaticID / 10000;
                    if (itemType == 84 || itemType == 85)
                        this._gems.Add(item);
                }
                this._showChips = this._gems;
                break;
        }
        Refresh();
    }

    /// <summary>
    /// Reading FastExchangeList here refreshes chipsCount, exchangePrice and exchangeStr, which
    /// RefershStr needs right afterwards.
    /// </summary>
    private void FastExchange()
    {
        var slt = FastExchangeList;
        FastExchange(slt);
    }
    /// <summary>
    /// Both callbacks capture the same slt variable, so after the bool callback recomputes it, the
    /// confirm callback works on the recomputed list. Confirming with an empty list only shows an
    /// info message.
    /// </summary>
    private void FastExchange(List<CardMaterial> slt)
    {
        uiBCMessage.labMessage.pivot = UIWidget.Pivot.Center;
        uiBCMessage.Load(RefershStr(slt), delegate ()
        {
            uiBCMessage.Close();

            if (slt.Count > 0)
            {
                ExchangeBack(slt);
            }
            else
            {
                UIAlter.ShowInfo("没有满足条件的可兑换碎片");
            }
        }, delegate (bool isCk)
        {
            // FastExchangeList is reread here; its filter depends on UIBagCardMessage.isBule, and
            // the dialog text is rewritten with the new totals.
            slt = this.FastExchangeList;
            uiBCMessage.labMessage.text = this.RefershStr(slt);

        }, true, this.exchangeType);
    }

    /// <summary>
    /// Sends the exchangeStr built by the last FastExchangeList read. On success the message
    /// reports exchangePrice and the tab is reloaded; on failure a load-fail alert opens.
    /// </summary>
    private void ExchangeBack(List<CardMaterial> slt)
    {
        UIAlter.Open(UIAlter.AlterType.Loading);
        SShopDataMgr.GetInstance().ExchangeDan(MonoMainScene.mono, exchangeStr, (bool isSuccess) =>
        {
            if (isSuccess)
            {
                UIAlter.ShowInfo("兑换成功\n获得[ff3600] " + exchangePrice + " [-]元丹");
                GetChipsList();
            }
            else
            {
                UIAlter.Open(UIAlter.AlterType.LoadFail);
            }
        });
    }

    /// <summary>
    /// Fills the template from the totals left by the last FastExchangeList read; an empty list
    /// gets a fixed message instead.
    /// </summary>
    private string RefershStr(List<CardMaterial> slt)
    {
        string str = this.sellFastStr;
        if (slt.Count > 0)
        {
            str = string.Format(str, this.chipsCount, this.exchangePrice, string.Empty);
        }
        else
        {
            str = "      [4d2d09]没有 [ff3600]可快速兑换[-] 的蓝色碎片[-]";
        }
        return str;
    }

    /// <summary>
    /// 返回可快速兑换的碎片列表
    /// </summary>
    public List<CardMaterial> FastExchangeList
    {
        // Resets the totals, then accumulates them while filtering _showChips. A chip qualifies
        // when its Quality is at most FastSellQuality, or FastSellQuality + 1 while
        // UIBagCardMessage.isBule is set. Each chip adds "ID:type:count;" to exchangeStr,
        // Data.ExchangePrice * Count to exchangePrice and Count to chipsCount. For example, counts
        // 3 and 2 with prices 10 and 20 give 70 and 5.
        get
        {
            this.exchangePrice = 0;
            this.exchangeStr = string.Empty;
            this.chipsCount = 0;
            var list = new List<CardMaterial>() { };
            int qua = Global.GetInstance().gameConfigData.FastSellQuality;
            this._showChips.ForEach(cog =>
            {
                if ((UIBagCardMessage.isBule ? cog.Quality <= qua + 1 : cog.Quality <= qua))
                {
                    string str = string.Empty;
                    int price = 0;
                    list.Add(cog);
                    str = cog.ID + ":" + RewardCode.GetRewardType(cog.Type) + ":" + cog.Count + ";";
                    price = cog.Data.ExchangePrice * cog.Count;
                    this.exchangeStr += str;
                    this.exchangePrice += price;
                    this.chipsCount += cog.Count;
                }
            });
            return list;
        }
    }

    /// <summary>
    /// Orders by Count descending, then Quality descending, then ID descending. Counts 5 and 3 put
    /// the 5 first, and only equal Count, Quality and ID return 0.
    /// </summary>
    private int ChipsSort(CardMaterial cm1, CardMaterial cm2)
    {
        if (cm1.Count < cm2.Count)
            return 1;
        if (cm1.Count > cm2.Count)
            return -1;
        if (cm1.Quality < cm2.Quality)
            return 1;
        if (cm1.Quality > cm2.Quality)
            return -1;
        if (cm1.ID < cm2.ID)
            return 1;
        if (cm1.ID > cm2.ID)
            return -1;
        return 0;
    }

    public override void SetShow(bool bshow)
    {
        MonoMainScene.AddSetActive(this.gameObject, bshow);
    }

}
