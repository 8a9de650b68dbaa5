/// <summary>
/// State of a task (the server's "taskState"); the values match DayActiveState.
/// </summary>
public enum TaskState
{
    No = 0,
    CanGet = 1,
    Now = 2,
    CanFinish = 3
}
