/// <summary>
/// Three hit result kinds numbered 0 to 2: BeNum, BeNumCrit and BeCrit.
/// </summary>
public enum BeNumType{BeNum=0,BeNumCrit=1,BeCrit=2,}
