using System;

/// <summary>
/// 说明：技能展示UI界面里面的数据验证类
/// 主要方法：
/// 1. GetSkillLevel,
/// 2. GetSkillAttack
/// </summary>
public class SkillStyle
{
    public SkillStyle()
    { }

    /// <summary>
    /// 获得技能等级
    /// </summary>
    /// <returns></returns>
    public static string GetSkillLevel(int Level, int MaxLevel)
    {
        // Plain "level/max" text, e.g. "3/10".
        return Level + "/" + MaxLevel;
    }

    /// <summary>
    /// 获得技能攻击
    /// </summary>
    /// <returns></returns>
    public static string GetSkillAttack(float Attack)
    {
        // Rounded to two decimals, then multiplied by 100, so 0.5 gives "50%".
        return (Math.Round(Attack, 2))* 100 + "%"; 
    }
}
