/*
 * Indexes feature-unlock rows by ID on the first GetOpenFun call and then drops the array. An
 * unknown key, or a duplicate ID during indexing, yields null.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 功能开文关联表数据类
/// </summary>
public class OpenFunData : ScriptableObject
{
    public OpenFunItem[] data;

    Dictionary<int, OpenFunItem> dicDate;

    public void Init()
    {
        dicDate = new Dictionary<int, OpenFunItem>();

        for (int i = 0; i < data.Length; i++)
        {
            dicDate.Add(data[i].ID, data[i]);
        }
        data = null;
    }

    public OpenFunItem GetOpenFun(int key)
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
