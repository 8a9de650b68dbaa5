/// <summary>
/// Guide kinds by their guide-table names; a target guide (arrow only, no text) is E_GuideType.OnlyBox.
/// </summary>
public static class GuideType
{
    public const E_GuideType NewObjTarght = E_GuideType.OnlyBox;
}
