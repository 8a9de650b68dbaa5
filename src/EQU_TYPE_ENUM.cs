/// <summary>
/// Equipment table Type values.
/// </summary>
public enum EQU_TYPE_ENUM
{
    武器 = 1,
    头盔 = 2,
    铠甲 = 3,
    手镯 = 4,
    颈链 = 5,
    戒指 = 6
}
