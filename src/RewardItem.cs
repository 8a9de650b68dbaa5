/*
 * Turns reward data into BagItem entries and supplies the small ICard types used to display
 * currency-like rewards. BagItem reads either a JSON object or a colon-separated string and maps
 * the reward code to a RewardType through RewardCode. It then builds the matching ICard, which
 * also gives the entry its Name. Card, equipment, material, chest and gem rewards use their own
 * card classes. Gold, flower, stamina, silver, point, prestige, experience and YuanDan rewards get
 * one of the fixed display types declared here, which return set icons and border colours.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Count and StaticID are kept for every type. CardData and Name depend on Type and are left unset
/// for ShopItem, Skill and any type the switch does not list.
/// </summary>
public class BagItem : IJsonSerialize
{
    public int StaticID;
    public string Name;
    public RewardType Type;
    public ICard CardData;
    public int Count;

    public BagItem()
    {
    }

    public void Deserialize(MiniJsonData jsondata)
    {
        // "ic", "in" and "sid" are read for every entry before the switch, so the casts run
        // whatever the type.
        Type = RewardCode.GetRewardType((string)jsondata["ic"]);
        Count = (int)jsondata["in"];
        StaticID = (int)jsondata["sid"];
        switch (Type)
        {
            case RewardType.Card:
                // Card rewards also read "ilv" and "ql", which are passed together with the static
                // id in that order.
                RoleCard card = new RoleCard((int)jsondata["ilv"], (int)jsondata["ql"], StaticID);
                CardData = card;
                Name = card.Name;
                break;
            case RewardType.Equip:
                // Equipment reads "istar". The other constructor arguments are fixed at zero.
                EquipCard equip = new EquipCard(0, StaticID, (int)jsondata["istar"], 0, 0);
                CardData = equip;
                Name = equip.Name;
                break;
            case RewardType.Material:
                // Material, card-chip and equipment-chip rewards share the CardMaterial type and
                // differ only in Type.
                CardMaterial mater = new CardMaterial(0, StaticID, Count);
                CardData = mater;
                Name = mater.Name;
                break;
            case RewardType.CardChip:
                CardMaterial CardChip = new CardMaterial(0, StaticID, Count);
                CardData = CardChip;
                Name = CardChip.Name;
                break;
            case RewardType.EquipChip:
                CardMaterial EquipChip = new CardMaterial(0, StaticID, Count);
                CardData = EquipChip;
                Name = EquipChip.Name;
                break;
            case RewardType.Chest:
                // Chests, like gems further down, read their extra data themselves from the same
                // JSON object.
                CardMaterial chest = new CardMaterial();
                chest.ChestDeserialize(jsondata);
                CardData = chest;
                Name = chest.Name;
                break;
            case RewardType.Glod:
                // Currency-like rewards use a fixed display type and a configured name. Only the
                // experience, VIP experience and YuanDan items also receive Count.
                GoldItem gold = new GoldItem();
                CardData = gold;
                Name = GameConfigData.GoldName;
                break;
            case RewardType.Flower:
                FlowerItem flower = new FlowerItem();
                CardData = flower;
                Name = GameConfigData.FlowerName;
                break;
            case RewardType.Stam:
                StamItem stam = new StamItem();
                CardData = stam;
                Name = GameConfigData.StamName;
                break;
            // ShopItem and Skill leave CardData and Name as they were.
            case RewardType.ShopItem:
                break;
            case RewardType.Silver:
                MoneyItem money = new MoneyItem();
                CardData = money;
                Name = GameConfigData.SilverName;
                break;
            case RewardType.ShenTongPoint:
                ShenTongItem shenTong = new ShenTongItem();
                CardData = shenTong;
                Name = GameConfigData.STName;
                break;
            case RewardType.LingYuPoint:
                LingYuItem lingYu = new LingYuItem();
                CardData = lingYu;
                Name = GameConfigData.LYName;
                break;
            case RewardType.Prestige:
                PrestigeItem prestige = new PrestigeItem();
                CardData = prestige;
                Name = GameConfigData.SWName;
                break;
            case RewardType.Exp:
                ExpItem exp = new ExpItem();
                exp.Count = Count;
                CardData = exp;
                Name = exp.GetName();
                break;
            case RewardType.VipExp:
                VipExpItem vipExp = new VipExpItem();
                vipExp.Count = Count;
                CardData = vipExp;
                Name = vipExp.GetName();
                break;
            case RewardType.Skill:
                break;
            case RewardType.Gem:
                Gem gem = new Gem();
                gem.Deserialize(jsondata);
                CardData = gem;
                Name = gem.Name;
                break;
            case RewardType.YuanDan:
                YuanDanItem yuandan = new YuanDanItem();
                yuandan.Count = Count;
                CardData = yuandan;
                Name = GameConfigData.YuanDanName;
                break;
        }
    }

    /// <summary>
    /// Reads a string of code, static id and count separated by ':'. A code followed by 1001 and 5
    /// gives StaticID 1001 and Count 5, with the code mapped through RewardCode. An empty code
    /// leaves the item unchanged. Fewer than three parts, or a non-numeric id or count, throws, and
    /// nothing here catches it.
    /// </summary>
    public void StrDeserialize(string strdata)
    {
        string[] rewards = strdata.Split(':');
        if (rewards[0] != string.Empty)
        {
            RewardType type = RewardCode.GetRewardType(rewards[0]);
            // The parsed static ID is kept in a local and also stored in StaticID.
            int sID = int.Parse(rewards[1]);
            StaticID = sID;
            Type = type;
            Count = int.Parse(rewards[2]);
            // Follows Deserialize but without the extra JSON fields. Cards are built from the
            // static id alone, equipment gets a zero star value, and chests and gems are built
            // from the static id and count.
            switch (type)
            {
                case RewardType.Card:
                    RoleCard card = new RoleCard(sID);
                    CardData = card;
                    Name = card.Name;
                    break;
                case RewardType.Equip:
                    EquipCard equip = new EquipCard(0, sID, 0, 0, 0);
                    CardData = equip;
                    Name = equip.Name;
                    break;
                case RewardType.Material:
                    CardMaterial mater = new CardMaterial(0, sID, Count);
                    CardData = mater;
                    Name = mater.Name;
                    break;
                case RewardType.CardChip:
                    CardMaterial cardChip = new CardMaterial(0, sID, Count);
                    CardData = cardChip;
                    Name = cardChip.Name;
                    break;
                case RewardType.EquipChip:
                    CardMaterial equipChip = new CardMaterial(0, sID, Count);
                    CardData = equipChip;
                    Name = equipChip.Name;
                    break;
                case RewardType.Chest:
                    CardMaterial chest = new CardMaterial();
                    chest.Chest(sID, Count);
                    CardData = chest;
                    Name = chest.Name;
                    break;
                case RewardType.Glod:
                    GoldItem gold = new GoldItem();
                    CardData = gold;
                    Name = GameConfigData.GoldName;
                    break;
                case RewardType.Flower:
                    FlowerItem flower = new FlowerItem();
                    CardData = flower;
                    Name = GameConfigData.FlowerName;
                    break;
                case RewardType.Stam:
                    StamItem stam = new StamItem();
                    CardData = stam;
                    Name = GameConfigData.StamName;
                    break;
                case RewardType.ShopItem:
                    break;
                case RewardType.Silver:
                    MoneyItem money = new MoneyItem();
                    CardData = money;
                    Name = GameConfigData.SilverName;
                    break;
                case RewardType.ShenTongPoint:
                    ShenTongItem shenTong = new ShenTongItem();
                    CardData = shenTong;
                    Name = GameConfigData.STName;
                    break;
                case RewardType.LingYuPoint:
                    LingYuItem lingYu = new LingYuItem();
                    CardData = lingYu;
                    Name = GameConfigData.LYName;
                    break;
                // As in Deserialize, Prestige makes a display item here, and Exp and VipExp get
                // their Count.
                case RewardType.Prestige:
                    PrestigeItem prestige = new PrestigeItem();
                    CardData = prestige;
                    Name = GameConfigData.SWName;
                    break;
                case RewardType.VipExp:
                    VipExpItem vipExp = new VipExpItem();
                    vipExp.Count = Count;
                    CardData = vipExp;
                    Name = vipExp.GetName();
                    break;
                case RewardType.Exp:
                    ExpItem exp = new ExpItem();
                    exp.Count = Count;
                    CardData = exp;
                    Name = exp.GetName();
                    break;
                case RewardType.Skill:
                    break;
                case RewardType.Gem:
                    Gem gem = new Gem(sID, Count);
                    CardData = gem;
                    Name = gem.Name;
                    break;
                case RewardType.YuanDan:
                    YuanDanItem yuandan = new YuanDanItem();
                    yuandan.Count = Count;
                    CardData = yuandan;
                    Name = GameConfigData.YuanDanName; ;
                    break;
            }
        }
    }
}

/// <summary>
/// ItemList returns the base class's dataList as is, with no copy made here, so changes made
/// through it change the list held by JsonListBase.
/// </summary>
public class BagList : JsonListBase<BagItem>
{
    public BagList()
    {
    }

    public List<BagItem> ItemList
    {
        get { return dataList; }
    }
}

/// <summary>
/// Display card for experience rewards: a fixed name, the configured experience icon, a fixed mask,
/// blue borders and type Exp. BagItem sets Count from the reward amount and uses GetName as the
/// entry's Name.
/// </summary>
public class ExpItem : ICard
{
    public int Count;

    public ExpItem()
    {
    }

    public string GetName()
    {
        return "经验";
    }

    public string GetIcon()
    {
        return GameConfigData.ExpIco;
    }

    /// <summary>
    /// Every fixed display type in this file that defines a mask returns this same string.
    /// </summary>
    public string GetIconMask()
    {
        return "控件_玻璃罩";
    }

    public CardBorderType GetBorderType()
    {
        return CardBorderType.Blue;
    }

    public CardBorderType GetBGBorder()
    {
        return CardBorderType.Blue;
    }

    public RewardType GetItemType()
    {
        return RewardType.Exp;
    }
}

/// <summary>
/// Display card for VIP experience, with the same fixed mask and blue borders as ExpItem. BagItem
/// sets Count and takes the entry's Name from GetName.
/// </summary>
public class VipExpItem : ICard
{
    public int Count;

    public VipExpItem()
    {
    }

    public string GetName()
    {
        return "Vip经验";
    }

    public string GetIcon()
    {
        return GameConfigData.VipExpIco;
    }

    public string GetIconMask()
    {
        return "控件_玻璃罩";
    }

    public CardBorderType GetBorderType()
    {
        return CardBorderType.Blue;
    }

    public CardBorderType GetBGBorder()
    {
        return CardBorderType.Blue;
    }

    public RewardType GetItemType()
    {
        return RewardType.Exp;
    }
}

/// <summary>
/// Reuses CardMaterial and overrides only the icon, the borders and the item type. BagItem takes
/// the displayed name from GameConfigData.FlowerName rather than from this object.
/// </summary>
public class FlowerItem : CardMaterial
{
    public FlowerItem()
        : base()
    {
    }
    public override string GetIcon()
    {
        return GameConfigData.FlowerIco;
    }
    public override CardBorderType GetBorderType()
    {
        return CardBorderType.Blue;
    }
    public override CardBorderType GetBGBorder()
    {
        return CardBorderType.Blue;
    }
    public override RewardType GetItemType()
    {
        return RewardType.Flower;
    }
}

/// <summary>
/// Display card for gold rewards, reported under RewardType.Glod, the enum's own spelling. It
/// carries no count.
/// </summary>
public class GoldItem : ICard
{
    public GoldItem()
    {
    }

    public string GetIcon()
    {
        return GameConfigData.GoldIco;
    }

    public CardBorderType GetBorderType()
    {
        return CardBorderType.Blue;
    }

    public CardBorderType GetBGBorder()
    {
        return CardBorderType.Blue;
    }

    public RewardType GetItemType()
    {
        return RewardType.Glod;
    }

    public string GetName()
    {
        return "元宝";
    }

    public string GetIconMask()
    {
        return "控件_玻璃罩";
    }

}

/// <summary>
/// The parameterless constructor also sets the inherited Type member to LingYuPoint. The
/// three-argument constructor leaves Type to CardMaterial. GetItemType returns LingYuPoint either
/// way.
/// </summary>
public class LingYuItem : CardMaterial
{
    public LingYuItem()
    {
        Type = RewardType.LingYuPoint;
    }
    public LingYuItem(int ID, int StaticID, int Count)
        : base(ID, StaticID, Count)
    {
    }
    public override string GetIcon()
    {
        return GameConfigData.LYIco;
    }
    public override CardBorderType GetBorderType()
    {
        return CardBorderType.Blue;
    }
    public override CardBorderType GetBGBorder()
    {
        return CardBorderType.Blue;
    }
    public override RewardType GetItemType()
    {
        return RewardType.LingYuPoint;
    }
}

/// <summary>
/// Display card for silver. Unlike the other display types here, it uses green borders. BagItem
/// does not fill its Count.
/// </summary>
public class MoneyItem : ICard
{
    public int Count;

    public MoneyItem()
    {
    }

    public string GetName()
    {
        return GameConfigData.SilverName;
    }

    public string GetIcon()
    {
        return GameConfigData.SilverIco;
    }

    public string GetIconMask()
    {
        return "控件_玻璃罩";
    }

    public CardBorderType GetBorderType()
    {
        return CardBorderType.Green;
    }

    public CardBorderType GetBGBorder()
    {
        return CardBorderType.Green;
    }
    public RewardType GetItemType()
    {
        return RewardType.Silver;
    }
}

/// <summary>
/// Both the name and the icon come from configuration. BagItem does not fill Count.
/// </summary>
public class PrestigeItem : ICard
{
    public int Count;

    public PrestigeItem()
    {
    }

    public string GetName()
    {
        return GameConfigData.SWName;
    }

    public string GetIcon()
    {
        return GameConfigData.SWIco;
    }

    public string GetIconMask()
    {
        return "控件_玻璃罩";
    }

    public CardBorderType GetBorderType()
    {
        return CardBorderType.Blue;
    }

    public CardBorderType GetBGBorder()
    {
        return CardBorderType.Blue;
    }

    public RewardType GetItemType()
    {
        return RewardType.Prestige;
    }
}

/// <summary>
/// Like LingYuItem, sets the inherited Type in its constructor to match what GetItemType returns.
/// </summary>
public class ShenTongItem : CardMaterial
{
    public ShenTongItem()
    {
        Type = RewardType.ShenTongPoint;
    }

    public override string GetIcon()
    {
        return GameConfigData.STIco;
    }

    public override CardBorderType GetBorderType()
    {
        return CardBorderType.Blue;
    }

    public override CardBorderType GetBGBorder()
    {
        return CardBorderType.Blue;
    }

    public override RewardType GetItemType()
    {
        return RewardType.ShenTongPoint;
    }
}

/// <summary>
/// A fixed name and the configured stamina icon, with blue borders. BagItem does not fill Count.
/// </summary>
public class StamItem : ICard
{
    public int Count;

    public StamItem()
    {
    }

    public string GetName()
    {
        return "体力";
    }

    public string GetIcon()
    {
        return GameConfigData.StamIco;
    }

    public string GetIconMask()
    {
        return "控件_玻璃罩";
    }

    public CardBorderType GetBorderType()
    {
        return CardBorderType.Blue;
    }

    public CardBorderType GetBGBorder()
    {
        return CardBorderType.Blue;
    }

    public RewardType GetItemType()
    {
        return RewardType.Stam;
    }
}

/// <summary>
/// Built on CardMaterial, with Type set to YuanDan in the constructor. BagItem assigns Count and
/// takes the name from GameConfigData.YuanDanName.
/// </summary>
public class YuanDanItem : CardMaterial
{
    public YuanDanItem()
    {
        Type = RewardType.YuanDan;
    }

    public override string GetIcon()
    {
        return GameConfigData.YuanDanIco;
    }

    public override CardBorderType GetBorderType()
    {
        return CardBorderType.Blue;
    }

    public override CardBorderType GetBGBorder()
    {
        return CardBorderType.Blue;
    }

    public override RewardType GetItemType()
    {
        return RewardType.YuanDan;
    }
}
