/// <summary>
/// The current player's own damage entry: the name comes from the logged-in user rather than JSON,
/// and rank and fight count are read from the server.
/// </summary>
public class GuildBossMeHurtItem : GuildBossHurtItem
{
    public int FightCount;

    public GuildBossMeHurtItem() { }

    public override void Deserialize(MiniJsonData jsondata)
    {
        PlayerID = (int)jsondata["playerId"];
        PlayerName = Global.GetInstance().user.name;
        Hurt = (int)jsondata["totalHurt"];
        FightCount = (int)jsondata["fightCount"];
        Ranking = (int)jsondata["hurtRanking"];
    }
}
