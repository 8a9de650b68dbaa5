/*
 * Models guild-shop goods and the shop's refresh state. GGoodsItem reads one entry from JSON, and
 * on the first call to GetICard it builds and caches a card object for the reward type. The ICard
 * methods delegate to that cached card, or fall back to the item's own icon and quality when no
 * card was built. GuildShopItem reads the refresh fields, turns the shopList entries into
 * GGoodsItem objects and orders them with GoodsSort.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
///  兑换商店物品
/// </summary>
public class GGoodsItem : ICard, IJsonSerialize
{
    public int ID;
    public int Quality;
    public int Price;
    public string Name;
    public int BuyCount = 0;
    public string Icon;
    public string Intro;
    // 兑换物品类型
    public RewardType ItemType;
    // 兑换物品ID
    public int ItemID;
    // 兑换物品个数
    public int BuyNum;
    
    // 购买类型 1代表活跃度 2代表联盟贡献
    public int PriceType;
    public bool IsExchange;

    public GGoodsItem() { }

    /// <summary>
    /// 反序列号
    /// </summary>
    /// <param name="jsondata"></param>
    public GGoodsItem(MiniJsonData jsondata)
    {
        Deserialize(jsondata);
    }

    /// <summary>
    /// Card built lazily by GetICard from ItemType and ItemID. It stays null for reward types
    /// GetICard has no case for, and Deserialize does not clear it.
    /// </summary>
    private ICard _card;

    public void Deserialize(MiniJsonData jsondata)
    {
        // A missing key or a bad cast stops reading at that field and is only logged, so the later
        // fields keep their previous values.
        try
        {
            ID = (int)jsondata["id"];
            Quality = (int)jsondata["quality"];
            Price = (int)jsondata["price"];
            Name = jsondata["name"].ToString();
            Icon = jsondata["icon"].ToString();
            Intro = jsondata["intro"].ToString();
            BuyCount = (int)jsondata["buyCount"];

            // A buyCount of -1 means no limit. For example, -1 or 3 give IsExchange true, while 0
            // gives false.
            if (BuyCount == -1 || BuyCount > 0)//没有限制 和 剩余次数>0
                IsExchange = true;
            else
                IsExchange = false;

            // The unlimited marker becomes 10000 only after IsExchange is set, so GoodsSort ranks
            // unlimited items above any limited item with a lower count.
            if (BuyCount == -1)
                BuyCount = 10000;

            ItemType = RewardCode.GetRewardType((string)jsondata["itemType"]);
            ItemID = (int)jsondata["itemId"];
            BuyNum = (int)jsondata["itemNum"];

            this.PriceType = (int)jsondata["priceType"];
        }
        catch (Exception ex)
        {
            Debug.LogError(ex.Message + "; Data:" + ex.Data + ";Source: " + ex.Source + ";Source:" + ex.StackTrace + ";InnerException:" + ex.InnerException);
        }
    }

    #region ICard接口实现
    public ICard GetICard()
    {
        // Built once. Each card kind takes ItemID as its static id and 0 for the other constructor
        // arguments.
        if (_card == null)
        {
            int iconType = ItemID;
            int skill = 0;
            switch (ItemType)
            {
                case RewardType.Card:
                    _card = new RoleCard(iconType);
                    break;
                case RewardType.Equip:
                    _card = new EquipCard(0, iconType, 0, 0, 0);
                    break;
                case RewardType.CardChip:
                    _card = new CardMaterial(0, iconType, skill);
                    break;
                case RewardType.EquipChip:
                    _card = new CardMaterial(0, iconType, skill);
                    break;
                case RewardType.Material:
                    _card = new CardMaterial(0, iconType, skill);
                    break;
                case RewardType.Gem:
                    _card = new Gem(iconType, skill);
                    break;
            }
        }
        return _card;
    }

    /// <summary>
    /// 名称+颜色
    /// </summary>
    /// <returns></returns>
    public string ToColorName()
    {
        return "[" + GetQualityColor() + "]" + Name + "[-]";
    }

    public string GetQualityColor()
    {
        return CardStyle.GetCardColorString(GetBorderType());
    }

    public string GetName()
    {
        return Name;
    }

    public string GetIcon()
    {
        // GetICard fills _card as a side effect, so the next line reads the cached card. The same
        // pattern holds in the other ICard methods below.
        if (GetICard() != null)
        {
            return _card.GetIcon();
        }
        return Icon;
    }

    public string GetIconMask()
    {
        if (GetICard() != null)
        {
            return _card.GetIconMask();
        }
        return "控件_玻璃罩";
    }

    public CardBorderType GetBorderType()
    {
        if (GetICard() != null)
        {
            return _card.GetBorderType();
        }
        // With no card, the border comes from the item's own Quality. GetQualityColor and
        // ToColorName follow this value.
        return CardStyle.GetBorderType(Quality);
    }

    public CardBorderType GetBGBorder()
    {
        if (GetICard() != null)
        {
            return _card.GetBGBorder();
        }
        return CardStyle.GetBorderType(Quality);
    }

    public RewardType GetItemType()
    {
        if (GetICard() != null)
        {
            return _card.GetItemType();
        }
        // Items whose reward type builds no card report themselves as ShopItem.
        return RewardType.ShopItem;
    }
    #endregion
}

public class GuildShopItem : IJsonSerialize
{
    public List<GGoodsItem> goodsItems = new List<GGoodsItem>();
    public int RefreshPrice;
    public int RefreshCount;
    public int RefreshMax;
    public DateTime RefreshTime;
    public void Deserialize(MiniJsonData jsondata)
    {
        this.RefreshPrice = (int)jsondata["refreshPrice"];
        this.RefreshCount = (int)jsondata["refreshCount"];
        this.RefreshMax = (int)jsondata["refreshMax"];
        RefreshTime = Global.GetWebDate(jsondata["nextTime"].ToString());

        // shopList must arrive as a list. If it is missing, of another type or empty, goodsItems
        // keeps its current contents.
        var datalist = jsondata["shopList"] as List<object>;
        if (datalist != null && datalist.Count > 0)
        {
            this.goodsItems = JsonListBase<GGoodsItem>.Deserializes(datalist);
            this.goodsItems.Sort(GoodsSort);
        }
    }

    /// <summary>
    /// Orders descending: higher BuyCount first, then higher ItemID. For example, counts of 10000
    /// and 2 put the 10000 item first, and equal counts of 5 with ItemIDs 7 and 3 put 7 first.
    /// </summary>
    private int GoodsSort(GGoodsItem item1, GGoodsItem item2)
    {
        if (item1.BuyCount < item2.BuyCount)
        {
            return 1;
        }
        else if (item1.BuyCount > item2.BuyCount)
        {
            return -1;
        }

        if (item1.ItemID < item2.ItemID)
        {
            return 1;
        }
        else if (item1.ItemID > item2.ItemID)
        {
            return -1;
        }
        return 0;
    }
}
