/// <summary>
/// Kind of a card frame (set on the prefab).
/// </summary>
public enum UICardType
{
}
