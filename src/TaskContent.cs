/// <summary>
/// Task content types (TaskItem.ContentType): 1 talk, GoTo a target and fight it, 3 collect, Enter a place.
/// </summary>
public static class TaskContent
{
    public const int Enter = 4;
    public const int GoTo = 2;
}
