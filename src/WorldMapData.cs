using System;
using UnityEngine;

/// <summary>
/// 世界地图（章节）配置表数据类
/// </summary>
[Serializable]
public class WorldMapData : ScriptableObject
{
    /// <summary>
    /// World (chapter) rows only, with no index; WorldMapMgr copies them into its list.
    /// </summary>
    public WorldMapItem[] data;
}
