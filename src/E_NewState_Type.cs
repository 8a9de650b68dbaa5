/// <summary>
/// The "something new" markers NewStateMgr reports.
/// </summary>
public enum E_NewState_Type
{
    DayReward = 0,
    DayTask,
    HonorTask,
    GuildBoss,
    GuildSuperBoss,
    NewEmail,
    HasChest,
    GuildApply,
    CanEvolutionCard,
    AddFriend,
    ReqHelp,
    BattleTeam,
    ActivitiesTips
}
