/*
 * Formats times and durations as short strings with Chinese unit labels, mostly starting from the
 * largest non-zero unit.
 */
using System;
using UnityEngine;

public class DateTimeHelper
{
    public DateTimeHelper()
    {
    }

    public static string ToLimitString(DateTime time)
    {
        if (time.Day > 0)
        {
            return time.ToString("dd天HH时mm分");
        }
        else if (time.Hour > 0)
        {
            return time.ToString("HH时mm分");
        }
        return time.ToString("mm分ss秒");
    }

    /// <summary>
    /// Days, then hours, then minutes decide the format: 1 day 3 hours 20 minutes gives 1天3时20分,
    /// and 45 seconds gives 0分45秒.
    /// </summary>
    public static string ToLimitString(TimeSpan time)
    {
        if (time.Days > 0)
        {
            return time.Days + "天" + time.Hours + "时" + time.Minutes + "分";
        }
        else if (time.Hours > 0)
        {
            return time.Hours + "时" + time.Minutes + "分";
        }
        return time.Minutes + "分" + time.Seconds + "秒";
    }

    /// <summary>
    /// Like ToLimitString, but seconds are always appended.
    /// </summary>
    public static string ToLimitSecond(TimeSpan time)
    {
        if (time.Days > 0)
        {
            return time.Days + "天" + time.Hours + "时" + time.Minutes + "分" + time.Seconds + "秒";
        }
        else if (time.Hours > 0)
        {
            return time.Hours + "时" + time.Minutes + "分" + time.Seconds + "秒";
        }
        return time.Minutes + "分" + time.Seconds + "秒";
    }

    /// <summary>
    /// Under a day, hours, minutes and seconds are padded to two digits: 1 hour 5 minutes 9 seconds
    /// gives 01:05:09.
    /// </summary>
    public static string ToLimitEasyString(TimeSpan time)
    {
        if (time.Days > 0)
        {
            return time.Days + "天";
        }

        int hour = time.Hours;
        return (hour > 9 ? "" : "0") + Mathf.Abs(hour)
            + ":" + (time.Minutes > 9 ? "" : "0") + Mathf.Abs(time.Minutes)
            + ":" + (time.Seconds > 9 ? "" : "0") + Mathf.Abs(time.Seconds);
    }

    /// <summary>
    /// Shows only the single largest non-zero unit; under an hour this is minutes, which can be 0.
    /// </summary>
    public static string ToLimitTime(TimeSpan time)
    {
        if (time.Days > 0)
        {
            return time.Days + "天";
        }
        else if (time.Hours > 0)
        {
            return time.Hours + "时";
        }
        return time.Minutes + "分";
    }

    /// <summary>
    /// Same unit choice as ToLimitTime, with a different colour tag for days, hours and minutes.
    /// </summary>
    public static string ToLimitTimeColor(TimeSpan time)
    {
        if (time.Days > 0)
        {
            return "[00ff00]"+time.Days + "天[-]";
        }
        else if (time.Hours > 0)
        {
            return "[ffff00]" + time.Hours + "小时[-]";
        }
        return "[ff3600]" + time.Minutes + "分[-]";
    }

    /// <summary>
    /// 离线时间字符串
    /// </summary>
    /// <param name="lastDate">最后在线时间</param>
    /// <returns></returns>
    public static string ToLastDateString(DateTime lastDate)
    {
        // Uses server time rather than local time; under one minute offline the player is shown as
        // online, and 90 minutes gives 离线：1时.
        TimeSpan lastDateTime = GameHeartMgr.GetInstance().ServerTime - lastDate;
        if (lastDateTime.Days > 0)
        {
            return "离线：" + lastDateTime.Days + "天";
        }
        else if (lastDateTime.Hours > 0)
        {
            return "离线：" + lastDateTime.Hours + "时";
        }
        else if (lastDateTime.Minutes > 0)
        {
            return "离线：" + lastDateTime.Minutes + "分";
        }
        return "[00ff00]在线[-]";
    }
}
