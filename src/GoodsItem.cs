/*
 * A shop entry read from JSON that also acts as a card. Deserialize fills the fields, then
 * GetICard builds and caches the card the entry grants, chosen by ItemType. The icon, mask, border
 * and item-type accessors defer to that card when one exists, and otherwise fall back to the
 * entry's own Icon, Quality and fixed defaults.
 */
using System;
using UnityEngine;

public class GoodsItem : ICard, IJsonSerialize
{
    public int ID;
    public int Quality;
    public int Price;
    public string Name;
    public int BuyCount;
    public string Icon;
    public string Intro;
    //以下物品信息因为Card类结构不同，不得不修改
    public RewardType ItemType;
    public int ItemID;
    public int BuyNum;//为SItemInfo中itemNum
    public int PriceType;
    /// <summary>
    /// 是否是可兑换的物品
    /// </summary>
    public bool IsExchange;

    /// <summary>
    /// Built once by GetICard. Later changes to ItemType or ItemID do not rebuild it.
    /// </summary>
    private ICard _card;
    public GoodsItem()
    { }

    public GoodsItem(MiniJsonData jsondata)
    {
        Deserialize(jsondata);
    }

    public void Deserialize(MiniJsonData jsondata)
    {
        // On any error the exception is logged. Fields read before the failure keep their new
        // values, and the rest stay as they were.
        try
        {
            ID = (int)jsondata["id"];
            Quality = (int)jsondata["quality"];
            Price = (int)jsondata["price"];
            Name = jsondata["name"].ToString();
            Icon = jsondata["icon"].ToString();
            Intro = jsondata["intro"].ToString();
            BuyCount = (int)jsondata["buyCount"];
            // A BuyCount of -1 means unlimited, and any positive count can still be exchanged,
            // while 0 leaves the item not exchangeable. For example, -1 sets IsExchange to true
            // and is then stored as 10000.
            if (BuyCount == -1 || BuyCount > 0)
            {
                IsExchange = true;
            }
            else
            {
                IsExchange = false;
            }
            if (BuyCount == -1) BuyCount = 10000;

            //item's info
            ItemType = RewardCode.GetRewardType((string)jsondata["itemType"]);
            ItemID = (int)jsondata["itemId"];
            BuyNum = (int)jsondata["itemNum"];

            PriceType = (int)jsondata["priceType"];
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message + "; Data:" + e.Data + ";Source: " + e.Source + ";Source:" + e.StackTrace + ";InnerException:" + e.InnerException);
        }
    }


    public ICard GetICard()
    {
        if (_card == null)
        {
            int id = ItemID;
            // The second ID argument is always 0 in the cases below.
            int id1 = 0;
            switch (ItemType)
            {
                // AddBag, AddFriend and any unlisted type leave _card null, so this switch runs
                // again on every call.
                case RewardType.AddBag:
                    break;
                case RewardType.AddFriend:
                    break;
                case RewardType.Card:
                    _card = new RoleCard(id);
                    break;
                case RewardType.Equip:
                    _card = new EquipCard(0, id, 0, 0, 0);
                    break;
                // Card chips, equipment chips and materials all become a CardMaterial built from
                // the same ID.
                case RewardType.CardChip:
                    _card = new CardMaterial(0, id, id1);
                    break;
                case RewardType.EquipChip:
                    _card = new CardMaterial(0, id, id1);
                    break;
                case RewardType.Material:
                    _card = new CardMaterial(0, id, id1);
                    break;
                case RewardType.Gem:
                    _card = new Gem(id,id1);
                    break;
                case RewardType.LingYuPoint:
                    _card = new LingYuItem(0, id, id1);
                    break;
            }
        }
        return _card;
    }

    public string ToColorName()
    {
        // Wraps the name in bracketed color markup taken from the border type and closed by [-].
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
        // The default mask sprite, used when there is no backing card.
        return "控件_玻璃罩";
    }
    public CardBorderType GetBorderType()
    {
        if (GetICard() != null)
        {
            return _card.GetBorderType();
        }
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
        // ShopItem marks entries that have no backing card.
        return RewardType.ShopItem;
    }
}
