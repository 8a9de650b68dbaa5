/*
 * Parses the bosses a guild can open, with their NPC, skill name and opening cost, into
 * GuildOpenBossList.
 */
using System.Collections.Generic;

public class GuildOpenBossItem : IJsonSerialize
{
    public int ID;              // 开启id
    public int NpcID;           // NPC id
    public string ActiveSkill;  // 特技名称
    public int NeedExp;         // 明星资金经验
	public int openLimit;
	/// <summary>
	/// True while openLimit is positive; when openCount is absent the limit defaults to 1, so such
	/// bosses count as openable.
	/// </summary>
	public bool CanOpen{ get { return this.openLimit > 0; } }

    public GuildOpenBossItem() { }
    public NPCItem npcData { get { return Global.GetInstance ().worldInfoData.FindNpc (this.NpcID); } }

    public void Deserialize(MiniJsonData jsondata)
    {
        ID = (int)jsondata["id"];
        NpcID = (int)jsondata["npcId"];
        ActiveSkill = jsondata["skillName"].ToString();
        NeedExp = (int)jsondata["openCostGuildExp"];
		if (jsondata.hasKey("openCount")) this.openLimit = (int)jsondata["openCount"];
		else this.openLimit = 1;
	}
}

public class GuildOpenBossList : JsonListBase<GuildOpenBossItem>
{
	public GuildOpenBossList(){}

	public List<GuildOpenBossItem> bossList
	{
		get{return this.dataList;}
	}
}
