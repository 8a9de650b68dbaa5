using UnityEngine;

/// <summary>
/// An item laid out by size in a list: its height, width and object.
/// </summary>
public interface IGridItem
{
    int height();
    int width();
    GameObject go();
}
