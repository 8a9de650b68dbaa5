/// <summary>
/// The tabs of the friend view, by tab index.
/// </summary>
public enum FriendDlgShowState
{
    FriendList = 0,
    AddFriend = 1
}
