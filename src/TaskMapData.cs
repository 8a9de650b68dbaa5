/*
 * A serialized container of story map rows, with no lookup.
 */
using System;
using UnityEngine;

/// <summary>
/// 剧情、剧本配置表数据类
/// </summary>
[Serializable]
public class TaskMapData : ScriptableObject
{
    public TaskMapItem[] data;
}
