/// <summary>
/// The five elements of a guild matrix (its ID).
/// </summary>
public enum MatrixType
{
    Gold = 1,
    Wood = 2,
    Water = 3,
    Fire = 4,
    Earth = 5
}
