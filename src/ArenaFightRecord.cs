/*
 * Arena fight record that reads the left and right rankings from JSON before passing the same
 * object to the base Deserialize.
 */
using System;
using UnityEngine;

public class ArenaFightRecord : FightRecordItem
{
    /// <summary>
    /// 左侧用户的排名
    /// </summary>
    public int LRanking;

    /// <summary>
    /// 右侧用户的排名
    /// </summary>
    public int RRanking;

    public ArenaFightRecord()
    {

    }

    /// <summary>
    /// 初始化构造，传入Json对象
    /// </summary>
    /// <param name="jsondata"></param>
    public ArenaFightRecord(MiniJsonData jsondata)
    {
        // Deserializes straight away, so a bad object gives a logged error instead of a thrown
        // exception.
        Deserialize(jsondata);
    }

    /// <summary>
    /// 实现接口方法
    /// </summary>
    /// <param name="jsondata"></param>
    public override void Deserialize(MiniJsonData jsondata)
    {
        // If either ranking key fails, base.Deserialize is never reached and the base fields keep
        // their defaults.
        try
        {
            LRanking = (int)jsondata["leftRanking"];
            RRanking = (int)jsondata["rightRanking"];

            base.Deserialize(jsondata);
        }
        catch (System.Exception e)
        {
            Debug.LogError(e.Message + "; Data:" + e.Data + ";Source: " + e.Source + ";Source:" + e.StackTrace + ";InnerException:" + e.InnerException);
        }
    }
}
