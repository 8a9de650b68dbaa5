/// <summary>
/// State of a daily reward (its "state").
/// </summary>
public enum DayRewardState
{
    None = 0,
    CanGet = 1,
    Rewarded = 2
}
