/// <summary>
/// Lower-case names of the CopyLevelState slots the guides test.
/// </summary>
public static class CopyLevelStateType
{
    public const CopyLevelState @lock = CopyLevelState.Lock;
}
