/// <summary>
/// Direction a held +/- button repeats in.
/// </summary>
public enum IntensifyType
{
    Null = 0,
    AddLevel = 1,
    CutLevel = 2
}
