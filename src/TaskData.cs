using System;
using UnityEngine;

/// <summary>
/// 任务配置表数据类
/// </summary>
[Serializable]
public class TaskData : ScriptableObject
{
    /// <summary>
    /// Task rows only; TaskMgr indexes them by ID and by line.
    /// </summary>
    public TaskItem[] data;
}
