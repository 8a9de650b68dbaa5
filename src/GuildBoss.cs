/*
 * Models guild bosses parsed from server JSON and holds them in a list. GuildBossItem.Deserialize
 * fills HP, active skill, buff and fight counters, and map position, and the item derives values
 * such as HP ratio and remaining fights from them. Its npcData looks up the boss NPC in the global
 * world info on every read. GuildBossList exposes the base list as bossList, can replace its
 * contents with a single boss through DeserializeOldInfo, and searches by StaticID in HasBoss.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GuildBossItem: IJsonSerialize
{
    public int StaticID;
    public int ID;
    public int NeedSp;
	public string ActiveSkillName;
	public int ActiveSkillLv;
	public int ActiveSkillLvUpExp;
	public int ActiveSkillExp;
	public string ActiveSkillIcon;
	
    public bool IsActiveSkill;
    public string ActiveSkillInfo;

    public int ExciteEffect;
    public int ExciteDec;
    public int ExciteCount;
    public int MaxExciteCount;
	public int FightCount;
	public int MaxFightCount;

	public string RewardInfo;
	public bool IsMaxExcite { get { return ExciteCount >= MaxExciteCount; } }
	public int FightLimit { get { return MaxFightCount - FightCount; } }
	/// <summary>
	/// Example: FightCount 2 and MaxFightCount 5 give "3/5"; when both keys were missing, both are
	/// -1 and it gives "0/-1".
	/// </summary>
	public string ToFightCountString() { return FightLimit + "/" + MaxFightCount; }// 格式为X/MAX
	/// <summary>
	/// Total effect as a percent, e.g. ExciteEffect 10 with ExciteCount 3 gives "30%".
	/// </summary>
	public string ToEffectString() { return ExciteEffect * ExciteCount + "%"; }
	
	public Vector2 Pos;
	public int NpcID;
	public int NowHp;
    public int MaxHp;
	public string BossInfo;
	/// <summary>
	/// Float division, so a MaxHp of 0 yields infinity or NaN rather than an exception.
	/// </summary>
	public float HpRate { get { return NowHp / (float)MaxHp; } }
	public float ActiveSkillExpRate { get { return ActiveSkillExp / (float)ActiveSkillLvUpExp; } }
	public NPCItem npcData { get { return Global.GetInstance ().worldInfoData.FindNpc (this.NpcID); } }
    public GuildBossItem() { }

    public void Deserialize(MiniJsonData jsondata)
    {
		StaticID = (int) jsondata["guildPowerId"];
		ID = (int) jsondata["id"];
        NeedSp = (int)jsondata["costStam"];
		RewardInfo = jsondata["rewardIntro"].ToString ();
		// Coordinate arrives as "x:y", e.g. "12:7" becomes (12, 7); int.Parse throws on a
		// non-numeric part, and a value with no colon makes pos[1] throw.
		string[] pos = jsondata["coordinate"].ToString().Split(':');
        Pos = new Vector2(int.Parse(pos[0]), int.Parse(pos[1]));
		this.MaxHp = (int)jsondata["totalHp"];
		this.NowHp = (int)jsondata["currHp"];
		this.ActiveSkillName = jsondata ["skillName"].ToString ();
		this.ActiveSkillLv = (int)jsondata ["skillLevel"];
		this.ActiveSkillLvUpExp = (int)jsondata ["skillLevelExp"];
		this.ActiveSkillExp = (int)jsondata ["skillExp"];
		this.ActiveSkillIcon = jsondata ["skillIcon"].ToString ();
		this.IsActiveSkill = (int)jsondata ["skillActive"] == 1;//技能状态
		this.ActiveSkillInfo = jsondata ["skillIntro"].ToString ();
		ExciteEffect = (int)jsondata["addBuffValue"];
		ExciteCount = (int)jsondata["buffCount"];
		MaxExciteCount = (int)jsondata["maxBuffCount"];
		ExciteDec = (int)jsondata["costGuildExp"];
		// Absent fight keys are set to -1 rather than keeping whatever the item held before.
		if (jsondata.hasKey("fightCount")) FightCount = (int)jsondata["fightCount"];
		else FightCount = -1;
		if (jsondata.hasKey("maxFightCount")) MaxFightCount = (int)jsondata["maxFightCount"];
		else MaxFightCount = -1;

		this.NpcID = (int)jsondata ["npcId"];
		BossInfo = jsondata["intro"].ToString();
    }
}

public class GuildBossList : JsonListBase<GuildBossItem>
{
	public GuildBossList(){}

	public List<GuildBossItem> bossList
	{
		get{return this.dataList;}
	}

	public void DeserializeOldInfo( MiniJsonData jsondata )
	{
		// Reuses or clears the list so that afterwards it holds exactly one boss.
		if (this.dataList == null) this.dataList = new List<GuildBossItem>();
		else this.dataList.Clear();

		GuildBossItem item = new GuildBossItem ();
		item.Deserialize (jsondata);
		this.dataList.Add (item);
	}

	public bool IsEmpty{ get { return this.Count == 0; } }

	public bool HasBoss( int id )
	{
		if (this.IsEmpty) return false;

		// Matches on StaticID (guildPowerId), not ID, and stops at the first match.
		foreach (GuildBossItem item in this.bossList) if (item.StaticID == id) return true;

		return false;
	}
}
