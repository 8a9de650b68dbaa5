/// <summary>
/// Task content types (TaskItem.ContentType): Enter a place, or GoTo a target and fight it.
/// </summary>
public static class TaskContent
{
    public const int Enter = 1;
    public const int GoTo = 2;
}
