/*
 * Maps skill effect rows by SkillID, with later duplicates overwriting earlier ones. Init must run
 * before GetSkillData, which gives null for unknown IDs, and initok tells whether Init has run.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[Serializable]
public class SkillEffectData : ScriptableObject
{
    public SkillEffectItem[] data;

    private Dictionary<int, SkillEffectItem> skillEffectDic;
    public void Init()
    {
        skillEffectDic = new Dictionary<int, SkillEffectItem>();
        for (int i = 0; i < data.Length; i++)
        {
            SkillEffectItem item = data[i];
            item.Init();
            skillEffectDic[item.SkillID] = item;
        }
    }

    public bool initok { get { return skillEffectDic != null; } }

	public SkillEffectItem GetSkillData(int id)
	{
		if (!skillEffectDic.ContainsKey(id))
		{
		    return null;
		}

	    SkillEffectItem returnVal = skillEffectDic[id]; 
		return returnVal;  
	}
}
