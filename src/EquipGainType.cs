/// <summary>
/// Where an equipment is gained (the table's GainType).
/// </summary>
public enum EquipGainType
{
    PVE = 0
}
