/// <summary>
/// Task content types (TaskItem.ContentType): 1 talk, 2 GoTo a target and fight it, 3 collect, 4 Enter a place.
/// </summary>
public static class TaskContent
{
    public const int Enter = 4;
    public const int GoTo = 2;
}
