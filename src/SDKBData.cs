/*
 * Maps tracking rows by web and system platform packed as plat + splat*1000, with later duplicates
 * winning.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 打点表操作表
/// </summary>
[Serializable]
public class SDKBData : ScriptableObject
{
    public SDKBItem[] data;

	Dictionary<int, SDKBItem> levelList;

    public void Init()
    {
        levelList = new Dictionary<int, SDKBItem>();
        for (int i = 0; i < data.Length; i++)
        {
            SDKBItem item = data[i];
            levelList[GetID(item.Platform, item.Sysform)] = item;
        }
    }

    private int GetID(WebPlatform plat, SysPlatform splat)
    {
        return (int)plat + ((int)splat) * 1000;
    }

	public SDKBItem GetPlatform(WebPlatform plat, SysPlatform splat)
	{
        if (levelList == null)
        {
            Init();
        }

        // There is no fallback: a missing platform pair throws KeyNotFoundException.
        return levelList[GetID(plat, splat)];
	}
    
}
