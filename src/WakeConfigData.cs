/*
 * Holds the awakening config table and finds entries by a packed key of awakening type, class and
 * awakening level. Init runs each item's Init, indexes the item by that key and drops the array;
 * lookups run Init on first use. For a card, the type is the card's RareType. The class is its
 * JobType only when RareType is 1, and CardJobType.WZ otherwise.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 觉醒配置表
/// </summary>
[System.Serializable]
public class WakeConfigData : ScriptableObject
{
    /// <summary>
    /// WakeConfig.xml
    /// </summary>
    public WakeConfigItem[] data;

    private Dictionary<int, WakeConfigItem> dicDate;

    public void Init()
    {
        dicDate = new Dictionary<int, WakeConfigItem>();
        for (int i = 0; i < data.Length; i++)
        {
            data[i].Init();
            dicDate.Add(GetID(data[i]), data[i]);
        }
        data = null;
    }

    /// <summary>
    /// 取得ID
    /// </summary>
    /// <returns></returns>
    public static int GetID(WakeConfigItem item)
    {
        return GetID((int)item.WakeType, (int)item.ClassID, item.WakeLV);
    }
    /// <summary>
    /// 取得觉醒配置ID
    /// </summary>
    /// <param name="WakeType"></param>
    /// <param name="ClassID"></param>
    /// <param name="WakeLV"></param>
    /// <returns></returns>
    public static int GetID(int WakeType, int ClassID, int WakeLV)
    {
        // Type 2, class 3 and level 5 give 2305. Keys stay distinct only while ClassID is 0 to 9
        // and WakeLV is 0 to 99.
        return WakeType * 1000 + ClassID * 100 + WakeLV;
    }

    /// <summary>
    /// 取得下一级觉醒数据
    /// </summary>
    /// <param name="card"></param>
    /// <returns></returns>
    public WakeConfigItem GetWakeConfigNext(RoleCard card)
    {
        // Same key as GetWakeConfig(card), but one awakening level higher.
        return GetWakeConfig(GetID(card.CardData.RareType,
            (int)(card.CardData.RareType == 1 ? card.JobType : CardJobType.WZ)
            , card.WakeLV + 1));
    }

    /// <summary>
    /// 取得觉醒
    /// </summary>
    /// <param name="card"></param>
    /// <returns></returns>
    public WakeConfigItem GetWakeConfig(RoleCard card)
    {
        return GetWakeConfig(GetID(card.CardData.RareType,
            (int)(card.CardData.RareType == 1 ? card.JobType : CardJobType.WZ)
            , card.WakeLV));
    }

    /// <summary>
    /// 取得觉醒配置
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public WakeConfigItem GetWakeConfig(int key)
    {
        try
        {
            // Any failure, such as a missing key, is swallowed and gives null.
            if (dicDate == null) Init();
            return dicDate[key];
        }
        catch { }
        return null;
    }
}
