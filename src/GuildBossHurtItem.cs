/*
 * Holds per-player damage entries for a guild boss ranking. GuildBossHurtList fills them through
 * its base and then numbers them 1, 2, 3 by list position, so rank follows the order the server
 * sends.
 */
using System.Collections.Generic;

public class GuildBossHurtItem : IJsonSerialize
{
	public int Ranking;
    public int PlayerID;
    public string PlayerName;
    public int Hurt;

    public GuildBossHurtItem() { }
    public GuildBossHurtItem(int rank)
    {
        Ranking = rank;
    }

    public virtual void Deserialize(MiniJsonData jsondata)
    {
		PlayerID = (int)jsondata["playerId"];
		PlayerName = jsondata["name"].ToString();
		Hurt = (int)jsondata["totalHurt"];
    }
}

public class GuildBossHurtList : JsonListBase<GuildBossHurtItem>
{
	public GuildBossHurtList(){}

	public void InitRank()
	{
		for (int i = 0; i < this.dataList.Count; i++) this.dataList[i].Ranking = i + 1;
	}
    
	public List<GuildBossHurtItem> rankList
	{
		get{return this.dataList;}
	}

	/// <summary>
	/// InitRank must run after base.Deserialize because it numbers the freshly filled dataList,
	/// overwriting any Ranking set earlier.
	/// </summary>
	public override void Deserialize (List<object> jsondata)
	{
		base.Deserialize (jsondata);
		this.InitRank();
	}
}
