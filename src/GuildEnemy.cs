/*
 * Parses guild enemy entries from JSON and derives their remaining challenge time by subtracting
 * the game's server time from the parsed expiry. Talk appends that remaining time to the NPC's
 * dialogue, and GuildEnemyList exposes the parsed items.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GuildEnemyItem : IJsonSerialize
{
    public int ID;
    public int NpcID;
    public int CopyID;
    public int NeedSp;
    public DateTime OutTime;
    public Vector2 Pos;
    public int RewardPrestige;
    public bool IsBoss;
	public bool IsBattle;

    public GuildEnemyItem() { }
    public NPCItem npcData { get { return Global.GetInstance ().worldInfoData.FindNpc (this.NpcID); } }
    public string Talk {
        get
        {
            return npcData.Talk + "\n剩余挑战时间: " + ToOverTimeString();
        }
    }
    /// <summary>
    /// Recomputed from the current server time on each read, so it goes negative once OutTime has
    /// passed.
    /// </summary>
    public TimeSpan OverTime
    {
        get
        {
            return OutTime - GameHeartMgr.GetInstance().ServerTime;
        }
    }

    public virtual void Deserialize(MiniJsonData jsondata)
    {
        ID = (int)jsondata["id"];
        CopyID = (int)jsondata["pointStaticId"];
        NeedSp = (int)jsondata["costStam"];
        OutTime = Global.GetWebDate(jsondata["outTime"].ToString());
        // Same "x:y" coordinate format as the guild boss; a value without a colon throws on
        // pos[1].
        string[] pos = jsondata["coordinate"].ToString().Split(':');
        Pos = new Vector2(int.Parse(pos[0]), int.Parse(pos[1]));
        NpcID = (int)jsondata["npcId"];
        RewardPrestige = (int)jsondata["prestige"];
	}

    public string ToOverTimeString()
    {
        return DateTimeHelper.ToLimitEasyString(OverTime);
    }
}

public class GuildEnemyList : JsonListBase<GuildEnemyItem>
{
	public GuildEnemyList(){}

	public List<GuildEnemyItem> enemyList
	{
		get{return this.dataList;}
	}
}
