/*
 * Keeps the latest shop listing in one shared instance and runs shop requests through NetManager.
 * Each request reports success or failure through OnFinish. The listing calls and BuyGoods replace
 * sShopItem with a new object deserialized from a complete reply. BuyGoods also keeps the items
 * from that purchase, while ExchangeDan changes no local state.
 */
using System.Collections.Generic;
using UnityEngine;

public class SShopDataMgr
{
    /// <summary>
    /// Created on the first GetInstance call and shared afterwards.
    /// </summary>
    private static SShopDataMgr _impl;
    /// <summary>
    /// Null until the first successful request; each success replaces it, so earlier references
    /// keep the old listing.
    /// </summary>
    public SShopItem sShopItem;
    //购买返回列表
    public List<BagItem> bagItems;
    public static SShopDataMgr GetInstance()
    {
        if (_impl == null)
        {
            _impl = new SShopDataMgr();
        }

        return _impl;
    }

    /*正常取列表*/
    public void GetGoodsList(MonoBehaviour mono, OnFinish onFinish)
    {
        NetManager.GetGoodsList(mono, (receive) =>
        {
            if (receive.isComplate)
            {
                // A new object per reply, so no fields from the previous listing carry over.
                sShopItem = new SShopItem();
                sShopItem.Deserialize(receive.body);
                onFinish.Invoke(true);
            }
            else
            {
                onFinish.Invoke(false);
            }
        });
    }

    /*刷新商店列表*/
    public void RefreshGoodsList(MonoBehaviour mono, OnFinish onFinish)
    {
        NetManager.RefreshGoodsList(mono, (receive) =>
        {
            if (receive.isComplate)
            {
                sShopItem = new SShopItem();
                sShopItem.Deserialize(receive.body);
                onFinish.Invoke(true);
            }
            else
            {
                onFinish.Invoke(false);
            }
        });
    }

    /*购买物品*/
    public void BuyGoods(MonoBehaviour mono, int id, OnFinish onFinish)
    {
        NetManager.BuyGoods(mono, id, (receive) =>
        {
            if (receive.isComplate)
            {
                sShopItem = new SShopItem();
                sShopItem.Deserialize(receive.body);
                // bagItems holds only the items from the latest purchase, taken from the reply's
                // bagList.
                bagItems = new List<BagItem>();

                List<object> list = receive.body["bagList"] as List<object>;

                bagItems = JsonListBase<BagItem>.Deserializes(list);
                onFinish.Invoke(true);
            }
            else
            {
                onFinish.Invoke(false);
            }
        });
    }

    /*兑换钻石*/
    public void ExchangeDan(MonoBehaviour mono, string str, OnFinish onFinish)
    {
        // Only the outcome is reported; no local data is updated from the reply.
        NetManager.ExchangeDan(mono, str, (receive) =>
        {
            if (receive.isComplate)
            {
                onFinish.Invoke(true);
            }
            else
            {
                onFinish.Invoke(false);
            }
        });
    }
}
