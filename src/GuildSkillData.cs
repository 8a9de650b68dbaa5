/*
 * Indexes the guild skill table by skill id and then by level. Init must be called before
 * GetSkillData, which logs and returns null for an unknown pair.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 公会技能表
/// </summary>
public class GuildSkillData : ScriptableObject
{
    public GuildSkillItem[] data;

	Dictionary<int, Dictionary<int, GuildSkillItem>> skills;

    public void Init()
    {
        skills = new Dictionary<int, Dictionary<int, GuildSkillItem>>();
        for (int i = 0; i < data.Length; i++)
        {
            GuildSkillItem item = data[i];
            if (!skills.ContainsKey(item.SkillID))
            {
                skills[item.SkillID] = new Dictionary<int, GuildSkillItem>();
            }
            // For a duplicate SkillID and Level pair, the last row in data wins.
            skills[item.SkillID][item.Level] = item;
        }
    }

	/// <summary>
	/// True once Init has built the index.
	/// </summary>
	public bool initok { get { return skills != null; } }

    public GuildSkillItem GetSkillData(int skillid, int skilllevel)
    {
        if (!skills.ContainsKey(skillid) || !skills[skillid].ContainsKey(skilllevel))
        {
            Trace.Log("未知公会技能  技能ID:" + skillid + "  技能等级:" + skilllevel);
            return null;
        }
        return skills[skillid][skilllevel];
    }
}
