using System;
using UnityEngine;

/// <summary>
/// NPC配置表数据类
/// </summary>
[Serializable]
public class NPCData : ScriptableObject
{
    /// <summary>
    /// NPC rows only; WorldMapMgr indexes them by ID and by map.
    /// </summary>
    public NPCItem[] data;
}
