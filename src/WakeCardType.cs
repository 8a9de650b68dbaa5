/// <summary>
/// Kind of an awakening card (the table's Type).
/// </summary>
public enum WakeCardType
{
    General = 0
}
