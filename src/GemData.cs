/*
 * Indexes gem rows by Id after each row's Init. GetGem builds the index on first use, returns null
 * for a missing key or a failed build, and the array is cleared afterward.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 宝石配置表数据类
/// </summary>
public class GemData : ScriptableObject
{
    public GemItem[] data;

    Dictionary<int, GemItem> dicDate;

    public void Init()
    {
        dicDate = new Dictionary<int, GemItem>();

        for (int i = 0; i < data.Length; i++)
        {
            data[i].Init();
            dicDate.Add(data[i].Id, data[i]);
        }
        data = null;
    }

    public GemItem GetGem(int key)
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
