/*
 * Shop state read from JSON: the refresh price, refresh counts, next refresh time, and the goods
 * list sorted for display.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SShopItem : IJsonSerialize
{
    /// <summary>
    /// 商店中的物品列表
    /// </summary>
    public List<GoodsItem> goodsItems = new List<GoodsItem>();

    /// <summary>
    /// 刷新商店所需价格
    /// </summary>
    public int RefreshPrice;

    /// <summary>
    /// 刷新商店次数
    /// </summary>
    public int RefreshCount;

    /// <summary>
    /// 刷新商店最大次数
    /// </summary>
    public int RefreshMax;

    /// <summary>
    /// 开始下次刷新的时间
    /// </summary>
    public DateTime RefreshTime;

    public SShopItem()
    {

    }

    public void Deserialize(MiniJsonData jsondata)
    {
        RefreshPrice = (int)jsondata["refreshPrice"];
        RefreshCount = (int)jsondata["refreshCount"];

        RefreshMax = (int)jsondata["refreshMax"];
        RefreshTime = Global.GetWebDate(jsondata["nextTime"].ToString());

        var l = jsondata["shopList"] as List<object>;
        // An empty or missing shopList keeps the current goodsItems instead of clearing it.
        if (l != null && l.Count > 0)
        {
            goodsItems = JsonListBase<GoodsItem>.Deserializes(l);
            goodsItems.Sort(GoodsSort);
        }
    }

    /// <summary>
    /// 展示物品排序 0 31 11
    /// </summary>
    /// <param name="item1"></param>
    /// <param name="item2"></param>
    /// <returns></returns>
    private int GoodsSort(GoodsItem item1, GoodsItem item2)
    {
        // Orders by BuyCount descending, then ItemID descending. An unlimited item, stored as
        // 10000, comes before one with 5 left, and items with 0 go last.
        if (item1.BuyCount < item2.BuyCount)
        {
            return 1;
        }
        if (item1.BuyCount > item2.BuyCount)
        {
            return -1;
        }

        if (item1.ItemID < item2.ItemID)
        {
            return 1;
        }
        if (item1.ItemID > item2.ItemID)
        {
            return -1;
        }
        return 0;
    }
}
