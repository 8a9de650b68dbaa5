/// <summary>
/// Declares an empty class that has no members at all.
/// </summary>
public class UIEvent
{
}
