/// <summary>
/// Kind of a skill (the table's ShowType).
/// </summary>
public enum SkillType
{
    General = 0,
    Super = 1,
    Talent = 2
}
