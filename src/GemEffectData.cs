/*
 * Stores gem effect rows under a packed key of gem level, equipment type and class. The index is
 * built on the first lookup, and any miss or failure gives null.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 紫色宝石配置表数据类
/// </summary>
public class GemEffectData : ScriptableObject
{
    public GemEffectItem[] data;

    Dictionary<int, GemEffectItem> dicDate;

    public void Init()
    {
        dicDate = new Dictionary<int, GemEffectItem>();

        for (int i = 0; i < data.Length; i++)
        {
            data[i].Init();
            dicDate.Add(GetID(data[i]), data[i]);
        }
        data = null;
    }

    public static int GetID(GemEffectItem item)
    {
        return GetID(item.Gem_Level, item.Equip_Type, item.Game_Class);
    }

    /// <summary>
    /// For example, level 3, type 2 and class 1 give 3021. Keys stay distinct only while the class
    /// is 0–9 and type*10+class stays under 1000.
    /// </summary>
    public static int GetID(int GemLv, int EquipType, int EquipClass)
    {
        return GemLv * 1000 + EquipType * 10 + EquipClass;
    }

    public GemEffectItem GetGemEffect(int GemLv, int EquipType, int EquipClass)
    {
        return GetGemEffect(GetID(GemLv, EquipType, EquipClass));
    }

    public GemEffectItem GetGemEffect(int key)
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
}
