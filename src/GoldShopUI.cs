/*
 * Shows the point-shop tab. On open it fetches the shop list and then the special-service list,
 * and only after both arrive does it build the grid and finish opening. Refresh clones one
 * template per shop item and per special service into a single grid, with special services placed
 * after the shop items. Buying goes through a confirmation dialog and a gold check, then a network
 * call whose reply updates the item in place and rebuilds the list. Clones are destroyed before
 * each rebuild and when the tab or object is disabled.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// 积分商店
/// </summary>
public class GoldShopUI : UIBaseTab
{
    public UIBuyMessage buyMessage;
    public GoldItemCog showItem;
    public SServerItemCog sshowItem;
    public UIGrid listShowGrid;
    public UIScrollView listScroll;

    private ShopItemList _ShopItemList;
    private List<GoldItemCog> _showList = new List<GoldItemCog>();
    private List<SServerItemCog> _sshowList = new List<SServerItemCog>();

    private bool _firstopen = true;

    public void OnBuy(ShopItem item) 
    {
        if (!NewGameHelper.CanBuyShopItem())
            return;

        // Items with no purchases left only show the limit notice.
        if (item.hasCount())
        {    
            buyMessage.Load(item.Price, () => {
                // Gold is checked after the player confirms. If short, the dialog closes first and
                // then the gold purchase prompt opens.
                if (!Global.GetInstance().user.CanDecGold(item.Price))
                {
                    buyMessage.Close(() => { InfoUIHelper.BuyGlod(null); });
                    return;
                }
                Buy(item);
                buyMessage.SetShow(false);
            }, true);
        }
        else
        { 
            //超出次数
            buyMessage.RestrictionTips(true);
        }
    }

    public void Buy(ShopItem item) 
    {
        //购买
        UIAlter.Open();
        NetManager.BuyItem(MonoMainScene.mono, item.ID, (receive) =>
        {
            if (receive.isComplate)
            {
                UIAlter.Close();
                // The reply body must contain "crit" and "shopDto". crit goes to the reward
                // display, and shopDto re-deserializes this same ShopItem so the rebuilt list
                // shows its new state.
                int crit = (int)receive.body["crit"];
                MonoMainScene.RewardUI.AddShopItem(item,crit);
                item.Deserialize(new MiniJsonData(receive.body["shopDto"]));
                Refresh();
            }
            else
            {
                UIAlter.OpenFail();
            }
        });
    }

    public void Clear()
    {
        // Refresh reads _ShopItemList, so it has to be set again, as OnTryOpen does, before the
        // next Refresh.
        _ShopItemList = null;
    }

    protected override void OnTabEnabled()
    {
        base.OnTabEnabled(); 
        // The scroll is reset on every enable except the first one.
        if (!_firstopen) 
        { 
            listScroll.ResetPosition();
            listScroll.transform.localPosition = Vector3.zero;
        }
        else 
        { 
            _firstopen = false; 
        }
    }


    protected override void OnTabDisabled()
    {
        base.OnTabDisabled();
        DestroyItem();
    }

    private void Refresh()
    {
        DestroyItem();
        // The templates are switched on so clones come out active, then switched off again after
        // cloning so only the clones show.
        showItem.gameObject.SetActive(true);
        sshowItem.gameObject.SetActive(true);

        List<ShopItem> list = _ShopItemList.itemList;
        int ShopItemListCount = list.Count;
        for (int i = 0; i < ShopItemListCount; i++)
        {
            GameObject go = PrefabHelper.InstantiatePrefab(showItem.gameObject, listShowGrid.gameObject); 
            GoldItemCog item = go.GetComponent<GoldItemCog>();
            item.BeginMove(i, 0);
            item.SetInfo(list[i]);
            _showList.Add(item);
        }



        List<SServerItem> listSS = SpecialSerManager.GetInstance().SServerList;
        for (int i = 0; i < listSS.Count; i++)
        {
            GameObject go = PrefabHelper.InstantiatePrefab(sshowItem.gameObject, listShowGrid.gameObject);
            SServerItemCog item = go.GetComponent<SServerItemCog>();
            // Special services continue the move index after the shop items: with 5 shop items,
            // special service 0 gets index 5.
            int itemindex= ShopItemListCount + i;
            item.BeginMove(itemindex, 0);
            item.SetInfo(listSS[i]);
            _sshowList.Add(item);
        }

        showItem.gameObject.SetActive(false);
        sshowItem.gameObject.SetActive(false);

        // NGUI's UIGrid repositions its children on its next update when this flag is set.
        listShowGrid.repositionNow = true;
    }

    protected override void OnDisable() 
    {
        DestroyItem();
        base.OnDisable();
    }

    public void DestroyItem()
    {
        foreach (GoldItemCog item in _showList)
        {
            GameObject.Destroy(item.gameObject);
        }
        foreach (SServerItemCog item in _sshowList)
        {
            GameObject.Destroy(item.gameObject);
        }
        _showList.Clear();
        _sshowList.Clear();
    }

    protected override void OnTryOpen(object[] objs, UIBase.opencallback callback)
    {
        GoldShopMgr.GetInstance().GetShopList((list) =>
        {
            SpecialSerManager.GetInstance().GetSServer((loadok)=> {
                // The list is stored only after both fetches return, so Refresh and the base open
                // see both lists.
                _ShopItemList = list;
                Refresh();
                base.OnTryOpen(objs, callback);
            });
        });
    }

    public override void SetShow(bool bshow)
    {
        MonoMainScene.AddSetActive(this.gameObject, bshow); 
    }
}
