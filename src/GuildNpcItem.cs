using UnityEngine;
using System;

/// <summary>
/// A guild map NPC entry with its name, avatar, type and position.
/// </summary>
[Serializable]
public class GuildNpcItem
{
    /// <summary>
    /// 名称
    /// </summary>
    public string Name;
    /// <summary>
    /// 形像图片
    /// </summary>
    public string avatar;
    /// <summary>
    /// 类型
    /// </summary>
    public GuildNpcType Type;
    /// <summary>
    /// 位置
    /// </summary>
    public Vector2 pos;
}
