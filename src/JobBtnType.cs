/// <summary>
/// The classes to choose when creating a role: class ids 1000 apart, WZ first and ZJ last.
/// </summary>
public enum JobBtnType
{
    WZ = 101001,
    JX = 102001,
    TY = 103001,
    JXing = 104001,
    TS = 105001,
    ZJ = 106001
}
