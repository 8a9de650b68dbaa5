/// <summary>
/// State of a scouted monster or boss ("monsterState"/"bossState").
/// </summary>
public enum ScoutBattleType
{
    Normal = 0
}
