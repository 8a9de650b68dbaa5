/// <summary>
/// Kind of a reward or item; RewardCode maps the server's item codes to these.
/// </summary>
public enum RewardType
{
    None = 0,
    Card,
    Equip,
    Glod,
    Silver,
    Flower,
    Exp,
    VipExp,
    Stam,
    Material,
    CardChip,
    EquipChip,
    Prestige,
    ShenTongPoint,
    LingYuPoint,
    Chest,
    AddBag,
    AddFriend,
    Gem,
    YuanDan,
    ShopItem,
    Skill,
    GuildSkill,
    MaxCount
}
