/// <summary>
/// Feature ids of the open-feature table (openFunData); the server lists the opened ids in "openStr".
/// </summary>
public enum OpenFunType
{
    SkillMain = 1,
    EquipLvUp,
    Arena,
    Guild,
    ResetAptitude,
    Babel,
    NSShop,
    Inn,
    EEquip,
    SShop,
    Pray,
    CardEvolution,
    CardWake,
    Jump,
    TwiceSp,
    ThreeSp
}
