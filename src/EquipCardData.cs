/*
 * Maps equipment rows by ID after running each row's Init. GetEquipCard indexes lazily and returns
 * null on any failure, and the source array is discarded after indexing.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 装备配置表数据类
/// </summary>
public class EquipCardData : ScriptableObject
{
    public EquipCardItem[] data;

    Dictionary<int, EquipCardItem> dicDate;
    public void Init()
    {
        dicDate = new Dictionary<int, EquipCardItem>();

        for (int i = 0; i < data.Length; i++)
        {
            var item = data[i];
            item.Init();
            dicDate.Add(item.ID, item);
        }
        data = null;
    }

    public EquipCardItem GetEquipCard(int key)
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
