/// <summary>
/// Kind of a pray (its "type"); Earth prays for cards and uses the card keys.
/// </summary>
public enum PrayType
{
    Earth = 1
}
