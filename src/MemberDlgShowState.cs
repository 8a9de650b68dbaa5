/// <summary>
/// The tabs of the guild member view.
/// </summary>
public enum MemberDlgShowState
{
    MemberList = 0,
    MemberMovement = 1,
    RequestList = 2
}
