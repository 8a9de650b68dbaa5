/*
 * Looks up platform settings by web platform and system platform, packed into one integer key.
 * Rows are indexed on first use, and later duplicates overwrite earlier ones.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class PlatformData : ScriptableObject
{
    public PlatformItem[] data;
    
	Dictionary<int, PlatformItem> levelList;

    public void Init()
    {
        levelList = new Dictionary<int, PlatformItem>();
        for (int i = 0; i < data.Length; i++)
        {
            PlatformItem item = data[i];
            levelList[GetID(item.Platform, item.Sysform)] = item;
        }
    }

	public PlatformItem GetPlatform(WebPlatform plat, SysPlatform splat)
	{
        if (levelList == null)
        {
            Init();
        }

        int id = GetID(plat, splat);
        if (levelList.ContainsKey(id))
        {
            return levelList[id];
        }
        else
        {
            // With no exact row, the Defaule web platform row for the same system is used. If that
            // row is absent too, the indexer throws.
            return levelList[GetID(WebPlatform.Defaule, splat)];
        }
	}

    private int GetID(WebPlatform plat, SysPlatform splat)
    {
        // For example, web platform 2 on system 1 gives 1002.
        return (int)plat + ((int)splat) * 1000;
    }
}
