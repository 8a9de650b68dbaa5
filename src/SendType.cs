/// <summary>
/// What a mail may carry: nothing, flowers, gold, or everything.
/// </summary>
public enum SendType
{
    None = 0,
    Floor = 1,
    Gold = 2,
    All = 3
}
