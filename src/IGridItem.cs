/// <summary>
/// An item laid out by size in a list.
/// </summary>
public interface IGridItem
{
}
