/// <summary>
/// State of a share entry (its "state"): not shared, shared, reward taken.
/// </summary>
public enum E_Share_State
{
    Shared = 1,
    Geted = 2
}
