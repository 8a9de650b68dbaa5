/// <summary>
/// Maps reward category codes found in table strings to RewardType values and back, and picks a
/// currency icon sprite for a type. GetRewardType(string) is an exact, case-sensitive switch that
/// returns None for any unmatched code, including null. GetRewardType(RewardType) runs the other
/// way but covers fewer types and falls back to the card code. CardMaterialItem.Init uses the
/// string form to type both a row and its synthesis target.
/// </summary>
public struct RewardCode
{
    public const string Card = "card";
    public const string Equip = "equip";
    public const string Chest = "chest";
    public const string Gold = "gold";
    public const string Silver = "silver";
    public const string Flower = "flower";
    public const string Exp = "exp";
    public const string VipExp = "vip_exp";
    public const string Stam = "stam";
    public const string Material = "material";
    public const string Prestige = "prestige";
    public const string CardChip = "card_chip";
    public const string SkillChip = "skill_chip";
    public const string EquipChip = "equip_chip";
    public const string ShenTongPoint = "ability";
    public const string LingYuPoint = "jewelry";
    public const string AddBag = "bag";
    public const string AddFriend = "friend";
    public const string Gem = "gem";
    public const string YuanDan = "dan";

    private static System.Collections.Generic.Dictionary<string, int> acp;
    public static RewardType GetRewardType(string itemCategory)
    {

        switch (itemCategory)
        {
            case RewardCode.Card: return RewardType.Card;
            case RewardCode.Equip: return RewardType.Equip;
            // The gold code maps to RewardType.Glod.
            case RewardCode.Gold: return RewardType.Glod;
            case RewardCode.Silver: return RewardType.Silver;
            case RewardCode.Flower: return RewardType.Flower;
            case RewardCode.Exp: return RewardType.Exp;
            case RewardCode.VipExp: return RewardType.VipExp;
            case RewardCode.Stam: return RewardType.Stam;
            case RewardCode.Material: return RewardType.Material;
            case RewardCode.CardChip: return RewardType.CardChip;
            case RewardCode.EquipChip: return RewardType.EquipChip;
            case RewardCode.Prestige: return RewardType.Prestige;
            case RewardCode.ShenTongPoint: return RewardType.ShenTongPoint;
            case RewardCode.LingYuPoint: return RewardType.LingYuPoint;
            case RewardCode.Chest: return RewardType.Chest;
            case RewardCode.AddBag: return RewardType.AddBag;
            case RewardCode.AddFriend: return RewardType.AddFriend;
            case RewardCode.Gem: return RewardType.Gem;
            case RewardCode.YuanDan: return RewardType.YuanDan;
        }
        // Reached for any code not listed above, such as "skill_chip" or "Card".
        return RewardType.None;
    }

    /// <summary>
    /// VipExp, AddBag and AddFriend map from code to type only; this direction has no case for
    /// them.
    /// </summary>
    public static string GetRewardType(RewardType itemCategory)
    {
        switch (itemCategory)
        {
            case RewardType.Card: return RewardCode.Card;
            case RewardType.Equip: return RewardCode.Equip;
            case RewardType.Glod: return RewardCode.Gold;
            case RewardType.Silver: return RewardCode.Silver;
            case RewardType.Flower: return RewardCode.Flower;
            case RewardType.Exp: return RewardCode.Exp;
            case RewardType.Stam: return RewardCode.Stam;
            case RewardType.Material: return RewardCode.Material;
            case RewardType.CardChip: return RewardCode.CardChip;
            case RewardType.EquipChip: return RewardCode.EquipChip;
            case RewardType.Prestige: return RewardCode.Prestige;
            case RewardType.ShenTongPoint: return RewardCode.ShenTongPoint;
            case RewardType.LingYuPoint: return RewardCode.LingYuPoint;
            case RewardType.Chest: return RewardCode.Chest;
            case RewardType.Gem: return RewardCode.Gem;
            case RewardType.YuanDan: return RewardCode.YuanDan;
            
        }
        // Any unlisted type, including None, VipExp, AddBag and AddFriend, yields the card code,
        // so GetRewardType(RewardType.AddBag) returns "card".
        return RewardCode.Card;
    }

    public static string ToIconString(RewardType type)
    {
        switch (type)
        {
            case RewardType.Silver: return "主界面_银两";
            case RewardType.Glod: return "主界面_元宝";
            // Only Glod gets its own icon; Silver and every other type share the silver one.
            default: return "主界面_银两";
        }
    }

}
