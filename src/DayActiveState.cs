/// <summary>
/// State of a daily task or daily activity; the values match TaskState (Geting = Now, CanGet = CanFinish).
/// </summary>
public enum DayActiveState
{
    Geting = 2,
    Ongoing = Geting,
    CanGet = 3,
    Gettable = CanGet,
    Geted = 4
}
