/*
 * Picks a random helper note, or an empty string when there are no rows.
 */
using System;
using UnityEngine;

/// <summary>
/// 小帮手帮助界面文本数据类
/// </summary>
[Serializable]
public class GameSmallHelpData : ScriptableObject
{
    public GameSmallHelpItem[] data;

    public string GetRandomHelp()
    {
        if (data == null || data.Length == 0)
        {
            return string.Empty;
        }

        // The int overload of Range excludes data.Length, so the index is always valid.
        int index = UnityEngine.Random.Range(0, data.Length);

        return data[index].Note;
    }
}
