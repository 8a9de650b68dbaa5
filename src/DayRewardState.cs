/// <summary>
/// State of a daily reward (its "state").
/// </summary>
public enum DayRewardState
{
    CanGet = 1,
    Rewarded = 2
}
