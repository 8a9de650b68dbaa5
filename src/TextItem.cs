/*
 * One text table entry pairing a key with its text, both empty by default.
 */
using System;
using UnityEngine;

/// <summary>
/// 文本表，文本数据类
/// </summary>
[Serializable]
public class TextItem
{
    public string Key = string.Empty;
    public string Text = string.Empty;
}
