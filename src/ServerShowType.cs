/// <summary>
/// What the player chose in the server view.
/// </summary>
public enum ServerShowType
{
    EnterGame = 0,
    ChangeUser = 1,
    ChangeServer = 2
}
