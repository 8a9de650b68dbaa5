/// <summary>
/// A row of the daily task / activity lists.
/// </summary>
public interface IDayActive
{
    int GetID();
    string GetName();
    string GetIntro();
    string GetProcess();
    string GetReward();
    DayActiveState GetState();
}
