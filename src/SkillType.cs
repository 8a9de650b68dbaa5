/// <summary>
/// Kind of a skill (the table's ShowType): 0 a main skill, 1 an awakening skill (talent).
/// </summary>
public enum SkillType
{
    Super = 0,
    Talent = 1,
    General = 2
}
