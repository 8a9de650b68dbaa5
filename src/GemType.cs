/// <summary>
/// The gem beasts (the gem table's Type).
/// </summary>
public enum GemType
{
    Dragon = 1,
    Tiger = 2,
    Suzaku = 3,
    Basaltic = 4,
    Kirin = 5,
    Snake = 6
}
