/// <summary>
/// The buildings of the town map.
/// </summary>
public enum TownMapItemType
{
    huanggong = 0,
    mingxing,
    chucun,
    xiuxiantan,
    kezhan,
    lianhunge,
    hanlinyuan,
    tiejiangpu,
    xiandouchang,
    tongtianta,
    nanbeishanghui,
    xianfu,
    yinmishanghui
}
