/// <summary>
/// State of a daily reward (its "state"): 0 not claimed, 1 claimed; 2 (not reached) and 3 (VIP too low) can't be claimed.
/// </summary>
public enum DayRewardState
{
    CanGet = 0,
    Rewarded = 1
}
