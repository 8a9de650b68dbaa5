using System;
using System.Collections.Generic;
using UnityEngine;

public class ArenaInfo : IJsonSerialize
{
    /// <summary>
    /// 用户ID
    /// </summary>
    public int PlayerId;

    /// <summary>
    /// 当前免费试炼次数
    /// </summary>
    public int FreeCount;

    /// <summary>
    /// 已经购买的次数
    /// </summary>
    public int BuyCount;

    /// <summary>
    /// 奖励标记
    /// 0可领取 1已领取 2不可领取
    /// </summary>
    public int RewardFlag;

    /// <summary>
    /// 当前排名
    /// </summary>
    public int Ranking;

    /// <summary>
    /// 购买次数需要的元宝数
    /// </summary>
    public int BuyGold;

    /// <summary>
    /// 剩余CD时间
    /// </summary>
    public TimeSpan CDTime;

    /// <summary>
    /// 剩余领取时间
    /// </summary> 
    public TimeSpan RewardTime;

    /// <summary>
    /// 清除CD需要的VIP等级
    /// </summary>
    public int CDVipLV;

    /// <summary>
    /// 清除CD需要的元宝数
    /// </summary>
    public int CDPrice;

    /// <summary>
    /// 加载时间
    /// </summary>
    public DateTime LoadTime;

    /// <summary>
    /// 刷新
    /// </summary>
    public DateTime LoadReTime;

    /// <summary>
    /// 区间列表
    /// </summary>
    public List<ArenaCard> ArenaCards = new List<ArenaCard>();

    public List<ArenaCard> TopArenaCards = new List<ArenaCard>();

    /// <summary>
    /// 奖励列表
    /// </summary>
    public List<BagItem> Reward = new List<BagItem>();
    public ArenaInfo()
    {

    }

    /// <summary>
    /// 初始化构造
    /// </summary>
    /// <param name="jsondata"></param>
    public ArenaInfo(MiniJsonData jsondata)
    {
        Deserialize(jsondata);
    }

    /// <summary>
    /// 从Json对象分解出该基本类
    /// </summary>
    /// <param name="jsondata"></param>
    public void Deserialize(MiniJsonData jsondata)
    {
        try
        {
            // A failing field is logged and ends parsing, so later fields, including both load
            // times, keep their previous values.
            Ranking = (int)jsondata["ranking"];
            PlayerId = (int)jsondata["playerId"];
            FreeCount = (int)jsondata["freeCount"];
            BuyCount = (int)jsondata["buyCount"];
            RewardFlag = (int)jsondata["rewardFlag"];
            BuyGold = (int)jsondata["buyGold"];
            CDVipLV = (int)jsondata["clearCd"];
            CDPrice = (int)jsondata["clearGold"];
            string c = jsondata["cdTime"].ToString();
            // cdTime is in milliseconds. For example, "90000" gives 90000 * 10000 ticks, which is
            // 1 minute 30 seconds.
            CDTime = new TimeSpan(long.Parse(c) * TimeSpan.TicksPerMillisecond);
            RewardTime = new TimeSpan(long.Parse(jsondata["rewardTime"].ToString()) * TimeSpan.TicksPerMillisecond);
            // Stamped with the server clock at parse time; CDTime and RewardTime are remaining
            // amounts as of this moment.
            LoadTime = GameHeartMgr.GetInstance().ServerTime;
            LoadReTime = GameHeartMgr.GetInstance().ServerTime; 
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message + "; Data:" + e.Data + ";Source: " + e.Source + ";Source:" + e.StackTrace + ";InnerException:" + e.InnerException);
        }
    }

    /// <summary>
    /// 获取今日奖励信息
    /// </summary>
    /// <param name="finishReward"></param>
    public void DesReward(List<object> finishReward)
    {
        // A null or empty list leaves the previous Reward list in place.
        if (finishReward != null && finishReward.Count > 0)
        {
            Reward = JsonListBase<BagItem>.Deserializes(finishReward);
        }
    }
}
