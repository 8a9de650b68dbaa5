/*
 * Maps guild level rows by Level, with later duplicates overwriting earlier ones. Init must run
 * before GetItemByLevel, which returns null for an unknown level; initok tells whether Init has
 * run.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

/// <summary>
/// 行会等级配置表数据类
/// </summary>
[Serializable]
public class GuildLevelData:ScriptableObject
{
    public GuildLevelItem[] data;
	
	Dictionary<int, GuildLevelItem> levelList;

    public void Init()
    {
        levelList = new Dictionary<int, GuildLevelItem>();
        for (int i = 0; i < data.Length; i++)
        {
            GuildLevelItem item = data[i];
            levelList[item.Level] = item;
        }
    }

	public bool initok { get { return levelList != null; } }

   	public GuildLevelItem GetItemByLevel(int lv)
	{
		if(levelList.ContainsKey(lv))
			return levelList[lv];
		return null;
	}
}
