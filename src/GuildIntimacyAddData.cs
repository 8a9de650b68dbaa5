/*
 * Finds the effect text for an intimacy value, relying on rows ordered by ascending Intimacy
 * threshold.
 */
using UnityEngine;

/// <summary>
/// 行会亲密增加效果配置表数据类
/// </summary>
public class GuildIntimacyAddData : ScriptableObject
{
    public GuildIntimacyAddItem[] data;

    public string GetIntimacyEffect(int intimacy)
    {
        string result = "0%";
        for (int i = 0,j=data.Length; i < j; i++)
        {
            GuildIntimacyAddItem item = data[i];
            // The last row at or below the value wins. With thresholds 100 and 300, 250 returns
            // the first row's text and 50 returns "0%".
            if (intimacy < item.Intimacy)
            {
                break;
            }
            result = item.EffectStr;
        }
        return result;
    }
}
