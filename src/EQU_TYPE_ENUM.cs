/// <summary>
/// Equipment table Type values.
/// </summary>
public enum EQU_TYPE_ENUM
{
    武器 = 1
}
