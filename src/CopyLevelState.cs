/// <summary>
/// How a copy (or a level of it) shows on the map.
/// </summary>
public enum CopyLevelState
{
    None = 0,
    Null = None,
    Hide,
    Lock,
    Now,
    Clear,
    Active
}
