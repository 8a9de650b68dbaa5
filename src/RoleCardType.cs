/// <summary>
/// Kind of a battle card (the card table's Type).
/// </summary>
public enum RoleCardType
{
    Main = 1,
    Partner = 2,
    Mobs = 3,
    Boss = 4
}
