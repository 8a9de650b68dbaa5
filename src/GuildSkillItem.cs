/*
 * A serializable row of the star skill table, one per skill id and level. GuildSkillList exposes
 * its parsed GuildSkill entries as skillList.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

// 明星技能数据
[Serializable]
public class GuildSkillItem
{
    public int ID;
    public int Type;
    public int SkillID;
    public string Name;
    public string Icon;
    public int Level;
    public int LevelUpExp;
    public int NextID;
    public string Effect;
    public string LevelUpEffect;
    public int NeedGuildLevel;
    public string Intro;
    public int MaxLevel;
}

public class GuildSkillList : JsonListBase<GuildSkill>
{
    public List<GuildSkill> skillList
    {
        get { return dataList; }
    }
}
