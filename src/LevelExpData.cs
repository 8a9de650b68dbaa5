/*
 * Converts between levels and experience using a level-keyed table built lazily from the rows,
 * which are released after indexing. GetExp is the base lookup; GetTotalExp and the level-up
 * methods add its values across levels.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 等级配置表数据类
/// </summary>
public class LevelExpData : ScriptableObject
{
    public LevelExpItem[] data;

    Dictionary<int, LevelExpItem> dicDate;

    public void Init()
    {
        dicDate = new Dictionary<int, LevelExpItem>();

        for (int i = 0; i < data.Length; i++)
        {
            data[i].Init();
            dicDate.Add(data[i].Level, data[i]);
        }
        data = null;
    }

    /// <summary>
    /// 获取升级经验
    /// </summary>
    /// <param name="level">当前等级</param>
    /// <param name="ismaincard">是否主卡</param>
    /// <returns></returns>
    public int GetExp(int level,bool ismaincard)
    {
        try
        {
            if (dicDate == null)
            {
                Init();
            }
            // Main cards use Exp and other cards use PetExp. An unknown level falls to the catch
            // and returns int.MaxValue.
            return ismaincard?dicDate[level].Exp:dicDate[level].PetExp;
        }
        catch
        {

        }

        return int.MaxValue;
    }
    /// <summary>
    /// 获取宠物/经验道具吞噬赠送经验
    /// </summary>
    /// <param name="level">宠物/经验道具的等级</param>
    /// <returns>宠物/经验道具赠送的总经验</returns>
    public int GetSwallowExp(int level)
    {
        // Unlike GetExp, a missing level here throws KeyNotFoundException.
        if (dicDate == null)
        {
            Init();
        }
        return dicDate[level].PetTotalExp;
    }
    public int GetTotalExp(int level, int endLevel, bool ismaincard)
    {
        int result = 0;
        // Sums levels level+1 through endLevel. For example, level 3 to 5 adds GetExp(4) and
        // GetExp(5), and an endLevel at or below level gives 0.
        for (int i = level+1; i <= endLevel; i++)
        {
            result += GetExp(i,ismaincard);
        }
        return result;
    }

    public int GetNewLevel(int level, int exp, bool ismaincard)
    {
        int newlevel = level;
        long totalexp = 0;//需要经验的累计
        while (true)
        {
            // Adds the cost of the current level before testing. Example: level 1, exp 250, costs
            // 100 and 200. 100 ≤ 250 moves to level 2, then 300 > 250 stops at 2. A missing level
            // adds int.MaxValue, which ends the loop for any exp below int.MaxValue.
            totalexp += GetExp(newlevel, ismaincard);
            if (totalexp > exp)
            {
                break;
            }
            newlevel ++;
        }
        return newlevel;
    }

    public int[] GetNewLevelAndExp(int level, int exp, bool ismaincard)
    {
        int[] result = new int[2];
        result[1] = exp;
        int newlevel = level;
        long totalexp = 0;//需要经验的累计
        while (true)
        {
            totalexp += GetExp(newlevel, ismaincard);
            if (totalexp > exp)
            {
                break;
            }
            newlevel++;
            // Experience left after paying each completed level. In the example above, the result
            // is level 2 with 150 left.
            result[1] = (int)(exp - totalexp);
        }
        result[0] = newlevel;
        return result;
    }

    public LevelExpItem GetExpItem(int level)
    {
        // Throws for a missing level, like GetSwallowExp.
        if (dicDate == null)
        {
            Init();
        }
        return dicDate[level];
    }
}
