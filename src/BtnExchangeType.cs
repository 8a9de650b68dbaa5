/// <summary>
/// Exchange button targets: card chips, equipment chips, or gems.
/// </summary>
public enum BtnExchangeType{CardChips=0,EquipChips=1,Gem=2,}
