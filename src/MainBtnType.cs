/// <summary>
/// The buttons of the main-screen menus (MainBtnCog and its subclasses).
/// </summary>
public enum MainBtnType
{
    Home = 0,
    Copy,
    Map,
    GoldShop,
    Friend,
    System,
    Bag,
    GuildMap,
    Team,
    Help,
    Member,
    GuildMgr,
    GuildRank,
    GuildWar,
    ArenaRank,
    SNShop,
    BabelTeam,
    BabelHire
}
