/// <summary>
/// What a failed server call does: Fail opens the load-fail alert, FunFail hands the callback a timeout answer.
/// </summary>
public enum TimeoutType
{
    Fail = 0,
    FunFail = 1
}
