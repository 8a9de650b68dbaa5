/*
 * Indexes skill rows by SltID after each row's Init. GetSkill builds the index lazily and returns
 * null on a miss or failure, and the array is released afterwards.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 技能配置表数据类
/// </summary>
public class SkillData : ScriptableObject
{
    public SkillItem[] data;

    Dictionary<int, SkillItem> dicDate;

    public void Init()
    {
        dicDate = new Dictionary<int, SkillItem>();
        for (int i = 0; i < data.Length; i++)
        {
            data[i].Init();
            dicDate.Add(data[i].SltID, data[i]);
        }
        data = null;
    }

    public SkillItem GetSkill(int key)
    {
        try
        {
            if (dicDate == null)
            {
                Init();
            }

            return dicDate[key];
        }
        catch
        {

        }

        return null;
    }

    public Dictionary<int,SkillItem> GetAllSkill()
    {
        // Null until Init or GetSkill has run; the live dictionary itself is returned.
        return dicDate;
    }
}
