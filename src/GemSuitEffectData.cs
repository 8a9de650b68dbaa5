/*
 * Holds gem suit rows and scans them directly; Init does nothing. GetGemSuitID packs type and
 * required count, so type 4 with count 3 gives 43.
 */
using UnityEngine;

/// <summary>
/// 宝石套装配置表数据类
/// </summary>
public class GemSuitEffectData : ScriptableObject
{
    public GemSuitEffectItem[] data;

    public void Init()
    {
    }
    public static int GetGemSuitID(GemSuitEffectItem item)
    {
        return GetGemSuitID(item.Gem_Type, item.Req_Gem_Count);
    }

    public static int GetGemSuitID(int gemType, int reqGemCount)
    {
        return gemType * 10 + reqGemCount;
    }

    public GemSuitEffectItem[] GetGemSuitEffect(int gemType)
    {
        // At most three rows may share a gemType. Fewer matches leave null slots, and a fourth
        // throws IndexOutOfRangeException.
        GemSuitEffectItem[] result = new GemSuitEffectItem[3];
        int index = 0;
        foreach (var item in data)
        {
            if (item.Gem_Type == gemType)
            {
                result[index] = item;
                index++;
            }
        }
        return result;
    }
}
