/// <summary>
/// Currency of a shop item (the server's "priceType").
/// </summary>
public enum PriceType
{
}
