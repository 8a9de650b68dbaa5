/// <summary>
/// What a hit does to the defender (field 3 of a battle record): damage or healing.
/// </summary>
public enum DefType
{
    Normal = 1,
    Health = 2
}
