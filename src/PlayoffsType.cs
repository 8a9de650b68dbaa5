/// <summary>
/// Playoff round; the value indexes the five fight-list slots and the round titles.
/// </summary>
public enum PlayoffsType
{
    R32 = 0,
    R16 = 1,
    R8 = 2,
    R4 = 3,
    R2 = 4
}
