/*
 * Holds the VIP table as an array indexed directly by VIP level; Init prepares every item.
 */
using System;
using UnityEngine;

/// <summary>
/// 功能：VIP配置的表
/// </summary>
[System.Serializable]
public class VipData : ScriptableObject
{
    public VipItem[] data;
    public void Init()
    {
        for (int i = 0; i < data.Length; i++)
        {
            data[i].Init();
        }
    }
    public VipItem this[int key]
    {
        get
        {
            return data[key];
        }
    }

    public int Length
    {
        get
        {
            return data.Length;
        }
    }

    public bool IsMax(int Lv)
    {
        // The last index is the top level, so with 10 entries, levels 9 and above are max.
        return Lv >= data.Length - 1;
    }
}
