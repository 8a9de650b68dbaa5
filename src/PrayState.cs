/// <summary>
/// Cost of a pray slot: 0 silver, 1 gold, or free.
/// </summary>
public enum PrayState
{
    Money = 0,
    Gold = 1,
    Free = 2
}
