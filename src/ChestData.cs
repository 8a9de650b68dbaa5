/*
 * Indexes chest rows by StaticID after initializing each one. GetMaterial builds the index on its
 * first call and returns null when the key is absent or indexing fails. Init clears the array, so
 * it can run only once.
 */
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// 箱子配置表数据类
/// </summary>
public class ChestData : ScriptableObject
{
    public ChestItem[] data;

    Dictionary<int, ChestItem> dicDate;

    public void Init()
    {
        dicDate = new Dictionary<int, ChestItem>();
        
        for (int i = 0; i < data.Length; i++)
        {
            data[i].Init();
            dicDate.Add(data[i].StaticID, data[i]);
        }
        data = null;
    }

    public ChestItem GetMaterial(int key)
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
