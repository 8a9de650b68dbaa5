/// <summary>
/// How a defender took a hit (field 4 of a battle record).
/// </summary>
public enum DefStatus
{
    Normal = 0,
    Block = 1,
    Duck = 2
}
