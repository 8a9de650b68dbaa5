/// <summary>
/// Which page the skill view (翰林院) opens on; passed as a boxed int. SkillLead and SkillMain name
/// the hero's own page.
/// </summary>
public enum SkillUIState
{
    SkillLead = 0,
    SkillMain = 0,
    SkillPet = 2
}
