/// <summary>
/// Guide ids GuideMgr.GetGuide is asked for (GM is the new-game guide, id 1, steps 10010...),
/// and the two kinds of guide step: Dialog (with text) and OnlyBox (arrow only).
/// </summary>
public enum E_GuideType
{
    OnlyBox = -2,
    Dialog = -1,
    GM = 1,
    CommonPurchase = 17,
    FocusBuy = 18
}
