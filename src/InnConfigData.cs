/*
 * Indexes tavern config rows both by InnType and by ID in one pass, after each row's Init. Either
 * lookup builds both dictionaries on first use and returns null for a miss or failure. The rows
 * array is kept.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 召唤酒馆配置表类
/// </summary>
public class InnConfigData : ScriptableObject
{
    public InnConfigItem[] data;

    Dictionary<InnType, InnConfigItem> dicDate;
    Dictionary<int, InnConfigItem> idDate;
    public void Init()
    {
        dicDate = new Dictionary<InnType, InnConfigItem>();
        idDate = new Dictionary<int, InnConfigItem>();
        InnConfigItem item;
        for (int i = 0; i < data.Length; i++)
        {
            item = data[i];
            item.Init();
            // Add throws if an InnType or ID repeats, so both must be unique across rows.
            dicDate.Add(item.innType, item);
            idDate.Add(item.ID, item);
        }
    }

    public InnConfigItem GetInnConfig(InnType key)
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

    public InnConfigItem GetInnConfig(int key)
    {
        try
        {
            if (idDate == null)
            {
                Init();
            }

            return idDate[key];
        }
        catch
        {

        }

        return null;
    }
}
