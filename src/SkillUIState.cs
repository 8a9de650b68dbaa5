/// <summary>
/// Which page the skill view (翰林院) opens on; passed as a boxed int.
/// </summary>
public enum SkillUIState
{
    SkillLead = 0,
    SkillMain = 1,
    SkillPet = 2
}
