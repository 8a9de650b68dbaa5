/*
 * Indexes card material rows by ID, calling each row's Init as it goes. GetMaterial builds the
 * index on first use and returns null for unknown or failing keys; the row array is released once
 * indexed.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 卡牌材料配置表数据类
/// </summary>
public class CardMaterialData : ScriptableObject
{
    public CardMaterialItem[] data;

    Dictionary<int, CardMaterialItem> dicDate;

    public void Init()
    {
        dicDate = new Dictionary<int, CardMaterialItem>();
        CardMaterialItem item;
        for (int i = 0; i < data.Length; i++)
        {
            item = data[i];
            item.Init();
            dicDate.Add(item.ID, item);
        }
        data = null;
    }

    public CardMaterialItem GetMaterial(int key)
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
