/*
 * A serialized container of guild NPC rows, with no lookup.
 */
using System;
using UnityEngine;

/// <summary>
/// 公会archives_npc配置表数据类
/// </summary>
[Serializable]
public class GuildNpcData : ScriptableObject
{
    public GuildNpcItem[] data;
}
