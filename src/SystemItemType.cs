/// <summary>
/// The entries of the system menu.
/// </summary>
public enum SystemItemType
{
    AccBinding = 0,
    GameForum,
    GameRaiders,
    GetGift,
    InviteFriend,
    CustomerCenter,
    NewNotice,
    SDKUser,
    CardAtlas,
    ReplayCG
}
