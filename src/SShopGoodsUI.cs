/*
 * Runs the goods shop panel. Opening requests the goods list, and only on success does it cache
 * sShopItem and goodsItems, draw the first page, start a countdown to the next refresh time and
 * wire the paid refresh button before the base open runs. Buying checks the currency named by
 * PriceType and confirms through buyMessage. Once the server accepts, it hands received items to
 * RewardUI and redraws from the updated shop data.
 */
using UnityEngine;
using System.Collections.Generic;

public class SShopGoodsUI : UIList
{
    
    public UIBuyMessage buyMessage;

    /// <summary>
    /// 商品展示条目
    /// </summary>
    public GoodsItemUI showItem;


    /// <summary>
    /// 展示列表
    /// </summary>
    private List<GoodsItemUI> _showList = new List<GoodsItemUI>();

    public UIStopWatch timeCD;
    public UILabel userDan;
    public UILabel userGold;

    public GameObject refreshBtn;

    /// <summary>
    /// Items granted by the last successful purchase, read from SShopDataMgr.
    /// </summary>
    private List<BagItem> bagItems;

    private SShopItem sShopItem;

    /// <summary>
    /// 用于显示商品的list
    /// </summary>
    private List<GoodsItem> goodsItems;

    public UIGrid listShowGrid;

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
    }

    /// <summary>
    /// PriceType 0 is paid in dan and any other value in gold, and an item whose IsExchange is
    /// false only shows an info message. The balance is checked before the confirmation opens, and
    /// the purchase is sent only on confirm.
    /// </summary>
    public void OnBuy(GoodsItem item)
    {
        if (item.PriceType == 0)
        {
            if (item.IsExchange)
            {
                if (!Global.GetInstance().user.CanDecDan(item.Price))
                {
                    UIAlter.ShowInfo("元丹不足");
                    return;
                }

                buyMessage.Load("[4d2d09]需要消耗[-] [ff3600]" + item.Price + " [-][4d2d09]元丹，是否确定购买[-]", () =>
                {
                    Buy(item);
                    buyMessage.SetShow(false);
                }, true);
            }
            else
            {
                UIAlter.ShowInfo("商品已被兑换完");
            }
        }
        else
        {
            if (item.IsExchange)
            {
                if (!Global.GetInstance().user.CanDecGold(item.Price))
                {
                    // When gold is short, the dialog is closed and its close callback calls
                    // InfoUIHelper.BuyGlod.
                    buyMessage.Close(delegate ()
                    {
                        InfoUIHelper.BuyGlod(null);
                    });
                    return;
                }

                buyMessage.Load("[4d2d09]需要消耗[-] [ff3600]" + item.Price + " [-][4d2d09]元宝，是否确定购买[-]", () =>
                {
                    Buy(item);
                    buyMessage.SetShow(false);
                }, true);
            }
            else
            {
                UIAlter.ShowInfo("商品已被兑换完");
            }
        }
    }

    /// <summary>
    /// On success the shop data is reread from SShopDataMgr and redrawn, keeping the current page
    /// index.
    /// </summary>
    private void Buy(GoodsItem item)
    {
        UIAlter.Open();
        SShopDataMgr.GetInstance().BuyGoods(MonoMainScene.mono, item.ID, (bool isSuccess) =>
        {
            if (isSuccess)
            {
                bagItems = SShopDataMgr.GetInstance().bagItems;
                MonoMainScene.RewardUI.AddItems(bagItems);
                sShopItem = SShopDataMgr.GetInstance().sShopItem;
                goodsItems = sShopItem.goodsItems;
                // 防止物品全部被兑换掉
                RefreshShowList();
                UIAlter.Close();
            }
            else
            {
                UIAlter.OpenFail();
            }
        });
    }

    public void Clear()
    {

    }

    /// <summary>
    /// Expects goodsItems to be set, which happens only in the callbacks of OnTryOpen and Buy.
    /// Existing _showList rows are reactivated in order, and new ones are cloned from showItem only
    /// when a page holds more goods than there are rows.
    /// </summary>
    protected override void RefreshShowList()
    {
        int All = goodsItems.Count;
        base.RefreshMaxPage(All);
        DestroyItem();
        userDan.text = Global.GetInstance().user.dan.ToString();
        userGold.text = Global.GetInstance().user.GetAllGold().ToString();

        showItem.gameObject.SetActive(true);
        // With MAX_PAGE_SHOW of 6, page 2 covers indices 12 to 17, cut short at goodsItems.Count.
        int index1 = curPage * Global.MAX_PAGE_SHOW;
        int index2 = index1 + Global.MAX_PAGE_SHOW;
        int bagIndex = 0;
        for (int i = index1; i < index2; i++)
        {
            if (i >= All)
            {
                break;
            }

            GoodsItem goodsItem = this.goodsItems[i];
            GoodsItemUI gui;
            if (bagIndex < _showList.Count)
            {
                gui = _showList[bagIndex];
                bagIndex++;
                gui.gameObject.SetActive(true);
            }
            else
            {
                GameObject obj = PrefabHelper.InstantiatePrefab(showItem.gameObject, listShowGrid.gameObject);
                gui = obj.GetComponent<GoodsItemUI>();
                _showList.Add(gui);
                bagIndex++;
            }
            gui.BeginMove(i);
            gui.gameObject.name = i.ToString();
            gui.SetInfo(goodsItem);
        }
        showItem.gameObject.SetActive(false);

        listScroll.gameObject.transform.localPosition = Vector3.zero;
        listShowGrid.repositionNow = true;
    }

    protected override void OnDisable()
    {
        DestroyItem();
        base.OnDisable();
    }

    public override void DestroyItem()
    {
        foreach (GoodsItemUI item in _showList)
        {
            item.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// A failed load shows an info message and the panel is not opened.
    /// </summary>
    protected override void OnTryOpen(object[] objs, opencallback callback)
    {
        UIAlter.Open();
        SShopDataMgr.GetInstance().GetGoodsList(MonoMainScene.mono, (bool isSuccess) =>
        {
            if (isSuccess)
            {
                UIAlter.Close();
                sShopItem = SShopDataMgr.GetInstance().sShopItem;
                goodsItems = sShopItem.goodsItems;
                curPage = 0;
                
                RefreshShowList();
                // The countdown runs for RefreshTime minus the server time. When it ends, the shop
                // data cached in SShopDataMgr is reread and page 0 is drawn; no new request is
                // sent from here.
                timeCD.BeginToEasy(MonoMainScene.mono, sShopItem.RefreshTime - GameHeartMgr.GetInstance().ServerTime, () =>
                {
                    sShopItem = SShopDataMgr.GetInstance().sShopItem;
                    goodsItems = sShopItem.goodsItems;
                    curPage = 0;
                    RefreshShowList();
                });

                UIEventListener.Get(refreshBtn).onClick = (GameObject obj) =>
                {
                    // The refresh costs RefreshPrice dan, checked against user.dan before
                    // confirming. A successful refresh resets to page 0 and closes the dialog.
                    if (sShopItem.RefreshPrice > Global.GetInstance().user.dan)
                    {
                        UIAlter.ShowInfo("元丹不足");
                        return;
                    }
                    buyMessage.Load("[4d2d09]需要消耗[-] [ff3600]" + sShopItem.RefreshPrice + " [-][4d2d09]元丹，是否确定刷新[-]", () =>
                    {
                        UIAlter.Open();
                        SShopDataMgr.GetInstance().RefreshGoodsList(MonoMainScene.mono, (bool issuccess) =>
                        {
                            if (issuccess)
                            {
                                UIAlter.Close();
                                sShopItem = SShopDataMgr.GetInstance().sShopItem;
                                goodsItems = sShopItem.goodsItems;
                                curPage = 0;
                                RefreshShowList();
                                buyMessage.SetShow(false);
                            }
                            else
                            {
                                UIAlter.ShowInfo("刷新失败，请检查网络是否正常");
                            }
                        });
                    }, true);
                };
                
                // base.OnTryOpen runs only after the data and handlers are in place.
                base.OnTryOpen(objs, callback);
            }
            else
            {
                UIAlter.ShowInfo("加载失败，请检查网络是否正常");
            }
        });
    }

    public override void SetShow(bool bshow)
    {
        MonoMainScene.AddSetActive(this.gameObject, bshow);
    }
}
