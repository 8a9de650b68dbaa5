/// <summary>
/// Playoff state (the server's "startState"): waiting for the next round, first to third match, ended.
/// UnStart before any data arrived.
/// </summary>
public enum PlayoffsState
{
    UnStart = -1,
    NONE = 0,
    None = NONE,
    First = 1,
    Second = 2,
    Third = 3,
    End = 4
}
