/*
 * A serialized container of help screen text rows, with no lookup of its own.
 */
using System;
using UnityEngine;

/// <summary>
/// 帮助界面文本数据类
/// </summary>
[Serializable]
public class GameHelpData : ScriptableObject
{
    public GameHelpItem[] data;
}
