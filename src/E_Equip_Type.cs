/// <summary>
/// Equipment slot; the values are the equipment table's Type (1 weapon ... 6 ring).
/// </summary>
public enum E_Equip_Type
{
}
