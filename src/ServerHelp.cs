/// <summary>
/// Constants shared with the game server.
/// </summary>
public class ServerHelp
{
    /// <summary>
    /// Fight modes, passed like a BattleType (TeamSortMainUI's second open argument): COPY equals
    /// BattleType.Copy; SINGLE (a lone test fight) and NEWGUIDE (the guided first fight) follow the
    /// BattleType numbers.
    /// </summary>
    public enum BEAT_MODE
    {
        COPY = 1,
        SINGLE = 13,
        NEWGUIDE = 14
    }
}
