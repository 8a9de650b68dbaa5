/*
 * Static game formulas: an upgrade cost that grows linearly with level for each card border
 * quality, and an attribute value that grows linearly with level plus either a flat wake bonus or
 * an aptitude-scaled bonus.
 */
using UnityEngine;

public class GameFormulas
{
    public GameFormulas() { }
    //图鉴-------------------------------------------
    public static int MakeLvUpMoney(CardBorderType type, int lv)
    {
        switch (type)
        {
            case CardBorderType.Gray:
                return 50 + lv * 35;

            case CardBorderType.Green:
                return 700 + lv * 100;

            case CardBorderType.Blue:
                return 3000 + lv * 336;

            case CardBorderType.Purple:
                return 6000 + lv * 2420;

            case CardBorderType.Gold:
                return 1000000 + lv * 100000;
            default:
                return 1000000 + lv * 100000;

        }
    }
    /// <summary>
    /// 获取属性转换成值
    /// </summary>
    /// <param name="InitEffect">配置初始值</param>
    /// <param name="LevelEffect">配置成长值</param>
    /// <param name="Level">角色等级(默认1级)</param>
    public static int GetEffectValue(int InitEffect, int LevelEffect, int Level,int Aptitude,bool isMainCard,int WakeValue)
    {
        if (InitEffect == 0 && LevelEffect == 0)
        {
            return 0;
        }
        int ret = InitEffect + LevelEffect * (Level - 1);
        if (isMainCard)
        {
            return ret + WakeValue;
        }
        // With Aptitude 50 the bonus is 140*0.0008*50 = 5.6, and the int cast truncates it to 5,
        // giving 145.
        return ret + (int)(ret * 0.0008f * Aptitude); 
    }
}
