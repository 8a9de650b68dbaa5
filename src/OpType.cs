/// <summary>
/// Direction a held +/- button repeats in when buying.
/// </summary>
public enum OpType
{
    No = 0,
    AddNum = 1,
    CutNum = 2
}
