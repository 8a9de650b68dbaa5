/// <summary>
/// Kind of an NPC on the guild map.
/// </summary>
public enum GuildNpcType
{
    GuildShop = 0,
    GuildBoss = 1,
    GuildSuperBoss = 2,
    Mine = 3
}
