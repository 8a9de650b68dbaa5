/// <summary>
/// Which main view the game scene shows; sent through the window-state event as a boxed int.
/// </summary>
public enum GameWindowState
{
    None = 0,
    Null,
    Normal,
    GameMain,
    Copy,
    TaskMap,
    Arena,
    Babel,
    GuildMap,
    GuildWar,
    Inn
}
