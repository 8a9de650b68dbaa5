/// <summary>
/// Direction a held +/- button repeats in when exchanging.
/// </summary>
public enum ExchangeType
{
    Miss = 0,
    AddN = 1,
    CutN = 2
}
