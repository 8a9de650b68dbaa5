/*
 * Indexes role card rows by ID, running each row's Init and then GetFetterInfo first. GetRoleCard
 * builds the index lazily and returns null for a miss or failure. The rows array is kept.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 角色配置表数据类
/// </summary>
public class RoleCardData : ScriptableObject
{
    public RoleCardItem[] data;

    Dictionary<int, RoleCardItem> dicDate;

    public void Init()
    {
        dicDate = new Dictionary<int, RoleCardItem>();

        for (int i = 0; i < data.Length; i++)
        {
            data[i].Init();
            data[i].GetFetterInfo();
            dicDate.Add(data[i].ID, data[i]);
        }
    }
    
    public RoleCardItem GetRoleCard(int key)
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
