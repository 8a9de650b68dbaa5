/// <summary>
/// Guild role (the server's "role"); higher is higher rank, None means no guild.
/// </summary>
public enum GuildJobType
{
    None = 0,
    Normal = 1,
    Assistant = 2,
    Broker = 3,
    Star = 4
}
