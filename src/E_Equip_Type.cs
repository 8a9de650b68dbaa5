/// <summary>
/// Equipment slot; the values are the equipment table's Type (1 weapon ... 6 ring).
/// </summary>
public enum E_Equip_Type
{
    Weapon = 1,
    Helmet = 2,
    Armor = 3,
    Bracelet = 4,
    Necklace = 5,
    Ring = 6
}
