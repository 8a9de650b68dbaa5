/*
 * A serialized container of story dialogue rows, with no lookup.
 */
using System;
using UnityEngine;

/// <summary>
/// 剧情、剧本配置表数据类
/// </summary>
[Serializable]
public class TaskTalkData : ScriptableObject
{
    public TaskTalkItem[] data;
}
