/// <summary>
/// Help topic to open: the 1-based index into the help table; None opens the list without a topic.
/// </summary>
public enum E_GameHelpType
{
    None = 0,
    CardLvUp = 1,
    CardEvolution = 2,
    EquipLvUp = 3,
    Mix = 4,
    ResetAptitude = 5,
    EEquip = 6,
    CardWake = 7,
    GuildSkill = 8,
    GuildCopy = 9,
    GuildWar = 10
}
