/// <summary>
/// State of a game server in the server list (its "state").
/// </summary>
public enum E_ServerState
{
    Close = 0,
    Open = 1,
    Busy = 2,
    Maintain = 3,
    Recommend = 4
}
