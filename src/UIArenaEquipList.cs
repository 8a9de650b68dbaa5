/*
 * Prestige exchange shop list. Opening is skipped unless the shop was opened before or the
 * function is unlocked. It then loads shop data from the server; on success it stores the item
 * list, refreshes, and completes the base open. Each page draws rows from a reused pool. A row
 * click goes to SelectOnceCard, which checks prestige and opens either the quantity dialog for
 * chips and materials or a confirm message for other items. It then sends the exchange request and
 * refreshes on success. Disabling forces a refresh of new-item state.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIArenaEquipList : UIList
{
    public bool IsOpen = false;

    public UIMessage uiMessage;
    public OnBack onConver;

    public UIArenaEquipItem showItem;
    public UILabel labPrestige;
    public UIGrid listShowGrid;
    public UIArenaEquipBuy buyMessage;

    //商店要检测开放功能
    protected OpenFunType FunType = OpenFunType.NSShop;
    //总列表
    protected List<ShopItem> _cardlist = new List<ShopItem>();
    //现实列表
    List<UIArenaEquipItem> _cardshowlist = new List<UIArenaEquipItem>();
    /// <summary>
    /// Format placeholders: {0} is the price and {1} the current prestige.
    /// </summary>
    string strMessage = "[4d2d09]兑换所需声望 [-][FF3600]{0}[-][4d2d09]，当前拥有声望 [-][FF3600]{1}[-][4d2d09]，是否确定兑换[-]";

    protected override void OnDisable() {
        base.OnDisable();

        //检查下是否有新魂卡
        NewStateMgr.GetInstance().ForceRefresh();
    }
    /// <summary>
    /// 选择一个卡
    /// </summary>
    /// <param name="equip"></param>
    public void SelectOnceCard(ShopItem equip) {
        User user = Global.GetInstance().user;
        if (user.prestige >= equip.Price)
        {
            if(equip.ItemType == RewardType.CardChip ||equip.ItemType == RewardType.EquipChip||equip.ItemType == RewardType.Material)
            {
                // The maximum is the number the user can afford; for example, 250 prestige at a
                // price of 40 gives 6.
                int buyNum = user.prestige / equip.Price;
                buyMessage.Open(equip,buyNum, () =>
                {
                    UIAlter.Open();
                    // The quantity is read from the dialog when confirm is pressed, not when it
                    // opens.
                    ArenaNetManager.ConverEquip( MonoMainScene.mono,equip.ID,buyMessage._curBuyNum,(isfinish) =>
                        {
                            if (isfinish)
                            {
                                UIAlter.ShowInfo("兑换成功!");
                                if (onConver != null)
                                {
                                    onConver();
                                }
                                // Refresh redraws the prestige label and rows from the stored
                                // list; it does not reload shop data from the server.
                                Refresh();
                            }
                            else
                            {
                                UIAlter.Open(UIAlter.AlterType.LoadFail);
                            }
                        });
                });
            }
            else
            {
                // Other item types are exchanged one at a time, and the message box closes only
                // after the server reports success.
                uiMessage.Load(() =>
                {
                    UIAlter.Open();
                    ArenaNetManager.ConverEquip(MonoMainScene.mono, equip.ID, 1, (isfinish) =>
                    {
                        if (isfinish)
                        {
                            uiMessage.Close();
                            UIAlter.ShowInfo("兑换成功!");
                            if (onConver != null)
                            {
                                onConver();
                            }
                            Refresh();
                        }
                        else
                        {
                            UIAlter.Open(UIAlter.AlterType.LoadFail);
                        }
                    });
                }, true, "提示信息", strMessage, equip.Price, user.prestige);
            }           
        }
        else
        {
            UIAlter.ShowInfo("拥有声望不足购买此物品");
        }
        
    }

    /// <summary>
    /// 打开 界面
    /// </summary>
    /// <param name="objs"></param>
    /// <param name="callback"></param>
    protected override void OnTryOpen(object[] objs, UIBase.opencallback callback) {

        // IsOpen stays true after the first successful check, so later opens skip the unlock
        // check.
        if (!IsOpen && !InfoUIHelper.IsOpenFun(FunType))
        {
            return;
        }
        IsOpen = true;

        // The collider is disabled only in the Normal window state.
        if (Global.GetInstance().gamewindowstate == GameWindowState.Normal)
        {
            collider.enabled = false;
        }
        else
        {
            collider.enabled = true; 
        }
        // The base open runs only after shop data arrives, so a failed load leaves the panel
        // unopened and shows the failure alert.
        ArenaNetManager.LoadArenaShopInfo(MonoMainScene.mono, (isSucce) =>
        {
            if (isSucce)
            {
                _cardlist = ArenaNetManager.arenaShopInfo.itemList;
                Refresh();
                base.OnTryOpen(objs, callback);
            }else
            {
                UIAlter.OpenFail();
            }
        });
    }

    public void Refresh()
    {
        User user = Global.GetInstance().user;
        labPrestige.text = "[ffcc00]我的声望 [-]"+user.prestige.ToString();
        RefreshShowList();
    }

    protected override void RefreshShowList() {
        RefreshMaxPage(_cardlist.Count);
        // Old rows are only hidden, so they can be reused below.
        DestroyItem();
        // The template is enabled only while rows are cloned from it, then hidden again below.
        showItem.gameObject.SetActive(true);
        // Example: on page 2 with a page size of 6, items 12 to 17 are shown, stopping early at
        // the end of the list.
        int starIndex = curPage * Global.MAX_PAGE_SHOW; ;
        int endIndex = starIndex + Global.MAX_PAGE_SHOW;

        int num = 0;
        for (int i = starIndex; i < endIndex; i++) {

            if (i >= _cardlist.Count) {
                break;
            }
            ShopItem card = _cardlist[i];
            UIArenaEquipItem cardShow;
            // Existing rows are reused in order; new rows are built only when more are needed.
            if (num < _cardshowlist.Count)
            {
                cardShow = _cardshowlist[num];
                num++;
                cardShow.gameObject.SetActive(true);
            }
            else
            {
                GameObject cardItem = PrefabHelper.InstantiatePrefab(showItem.gameObject, listShowGrid.gameObject);
                cardShow = cardItem.GetComponent<UIArenaEquipItem>();
                _cardshowlist.Add(cardShow);
                num++;
            }

            cardShow.BeginMove(i);
            // card is declared inside the loop, so each row's click handler captures its own item.
            cardShow.SetInfo(card, () => {
                SelectOnceCard(card);
            });
        }
        showItem.gameObject.SetActive(false);
        // Scrolling resets to the top, and the grid is re-laid out on its next update.
        listScroll.gameObject.transform.localPosition = Vector3.zero;
        listShowGrid.repositionNow = true;
    }

    public override void DestroyItem() {
         foreach (UIArenaEquipItem item in _cardshowlist)
         {
             item.DelActive();         
         }
    }
}
