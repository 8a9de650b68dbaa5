/*
 * Caches the arena shop item list. LoadInfo answers at once when the list is already loaded.
 * Otherwise it requests the list through NetManager on the given MonoBehaviour, removes
 * main-character equipment that the player's job cannot use, sorts the rest with SortCard, and
 * reports through onFinish.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ArenaShopInfo
{
    public List<ShopItem> itemList;

    public ArenaShopInfo() { }
    /// <summary>
    /// 外部请求加载竞技商店数据
    /// </summary>
    /// <param name="mono">用途协程的启动请求</param>
    /// <param name="onFinish">请求之后的回调方法</param>
    public void LoadInfo(MonoBehaviour mono, OnFinish onFinish)
    {
        // Once itemList is set, further calls skip the network request and report true.
        if (itemList != null)
        {
            onFinish(true);
            return;
        }
        NetManager.GetArenaShopList(mono, delegate(NetReceive receive)
        {
            if (receive.isComplate)
            {
                itemList = JsonListBase<ShopItem>.Deserializes(receive.body.listData);
                //为防止出现不能强化的宝物（例如战士的神之光辉），拿到竞技商店的物品信息之后，
                //需要验为：主角所在职业可以强化遍历列表。

                //遍历实现，把不可以强化的宝物过滤出列表
                for (int i = itemList.Count - 1; i >= 0; i--)
                {
                    // The loop walks from the end so that RemoveAt(i) cannot shift entries that
                    // have not been visited yet.
                    ShopItem item = itemList[i];
                    ICard card = item.GetICard();
                    if (card is EquipCard)
                    {
                        EquipCard equipCard = card as EquipCard;
                        // Only equipment flagged IsMainCardUse is checked against the main card's
                        // job. Other equipment and all non-equipment items stay in the list.
                        if (equipCard.IsMainCardUse && !equipCard.JobCanUse((int)Global.GetInstance().user.maincard.JobType))
                        {
                            itemList.RemoveAt(i);
                        }
                    }
                }

                Sort();

                onFinish(itemList != null);
            }
            else
            {
                // A failed request reports false and leaves itemList null, so the next LoadInfo
                // call sends the request again.
                onFinish(false);
            }
        });
    }

    public void Sort()
    {
        if (itemList != null && itemList.Count > 0)
        {
            itemList.Sort(SortCard);
        }
    }

    /// <summary>
    /// Orders equipment before other types, then by ascending Quality, then by EquipType when both
    /// items are EquipCards, then by ascending ID. For example, an equipment item of quality 3
    /// sorts before a non-equipment item of quality 1.
    /// </summary>
    private static int SortCard(ShopItem rc1, ShopItem rc2)
    {
        //类型排序
        if (rc1.ItemType == RewardType.Equip && rc2.ItemType != RewardType.Equip)
            return -1;

        if (rc1.ItemType != RewardType.Equip && rc2.ItemType == RewardType.Equip)
            return 1;

        //品质排序
        if (rc1.Quality > rc2.Quality)
            return 1;

        if (rc1.Quality < rc2.Quality)
            return -1;

        EquipCard ecard1 = rc1.GetICard() as EquipCard;
        EquipCard ecard2 = rc2.GetICard() as EquipCard;
        if (ecard1 != null && ecard2 != null)
        {
            if (ecard1.EquipType < ecard2.EquipType)
                return -1;
            else if (ecard1.EquipType > ecard2.EquipType)
                return 1;
        }
        //ID排序
        if (rc1.ID > rc2.ID)
            return 1;

        if (rc1.ID < rc2.ID)
            return -1;

        return 0;
    }
}
