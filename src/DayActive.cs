/*
 * Two JSON-fed data classes for a daily activity screen. DayActiveItem holds one activity's hour
 * window and claim flag. Through IDayActive it reports its state by comparing that flag with the
 * current server hour. DayRewardItem holds one reward chest's display and claim data and exposes
 * it to card drawing code through ICard. Deserialize fills each object from MiniJsonData, so it
 * must run before any getter gives meaningful values.
 */
using UnityEngine;
using System;

public class DayActiveItem : IDayActive, IJsonSerialize
{
    public int ID;
    public string Name;
    public int StartHour;
    public int EndHour;
    public string RewardInfo;
    public string Info;
    public string Process;
    /// <summary>
    ///是否领取冲关或者任务奖励 0表示未领取 1表示领取
    /// </summary>
    public int State;


    /// <summary>
    /// An item already claimed (State 1) always gives false. Otherwise the server hour must lie in
    /// the half-open range [StartHour, EndHour). With StartHour 12 and EndHour 14, hour 13 gives
    /// true and hour 14 gives false. A window whose EndHour is not above StartHour never opens.
    /// </summary>
    public bool CanGet
    {
        get
        {
            if (State == 1)
            {
                return false;
            }

            int NowHour = GameHeartMgr.GetInstance().ServerTime.Hour;

            return NowHour >= StartHour && NowHour < EndHour;
        }
    }

    public void Deserialize(MiniJsonData jsondata)
    {
        this.ID = (int)jsondata["id"];
        this.Name = jsondata["name"].ToString();
        this.StartHour = (int)jsondata["startHour"];
        this.EndHour = (int)jsondata["endHour"];
        this.RewardInfo = jsondata["rewardIntro"].ToString();
        this.Info = jsondata["intro"].ToString();
        this.Process = jsondata["process"].ToString();
        this.State = (int)jsondata["state"];

    }

    #region IDayActive 成员

    public int GetID()
    {
        return ID;
    }

    public string GetName()
    {
        return Name;
    }

    public string GetIntro()
    {
        return Info;
    }

    public string GetProcess()
    {
        return Process;
    }

    public string GetReward()
    {
        return RewardInfo;
    }

    /// <summary>
    /// A claim is checked first. An unclaimed item is Gettable inside its hour window and Ongoing
    /// both before and after it.
    /// </summary>
    public DayActiveState GetState()
    {
        if (State == 1)
        {
            return DayActiveState.Geted;
        }
        return (CanGet ? DayActiveState.Gettable : DayActiveState.Ongoing);

    }


    public int GetPriority()
    {
        return 100;
    }
    #endregion
}

public class DayRewardItem : ICard ,IJsonSerialize
{
     /// <summary>
     /// 活跃度宝箱ID
     /// </summary>
     public int ID;
     /// <summary>
     /// “宝箱名字”
     /// </summary>
     public string Name;
     /// <summary>
     /// “宝箱icon”
     /// </summary>
     public string Icon;
     /// <summary>
     /// "icon类型 0-银币 1-绑定元宝 2-元宝 3-属性值（道具使用完后获取的属性值，预留） 4-道具"
     /// </summary>
     public RewardType Type;
     /// <summary>
     /// "是否领取，0-未领取 1-已领取 2-没达到活跃度不能领取 3-vip等级不符合"
     /// </summary>
     public DayRewardState State;
     /// <summary>
     /// "需要vip等级"
     /// </summary>
     public int VipLevel;
     /// <summary>
     ///     “宝箱颜色 1白色 2绿色，3蓝色 4紫色 5橙色 6粉色 7白银 8暗金 9神器”
     /// </summary>
     public int Quality;

     /// <summary>
     /// An exception is logged, not rethrown. Fields read before the failing key keep their new
     /// values and the rest keep their previous ones.
     /// </summary>
     public void Deserialize(MiniJsonData jsondata)
     {
         try
         {
             ID = (int)jsondata["id"];
             Name = jsondata["name"].ToString();
             Icon = jsondata["icon"].ToString();
             Type = RewardCode.GetRewardType(jsondata["iconType"].ToString());
             State = (DayRewardState)(int)jsondata["state"];
             VipLevel = (int)jsondata["vipLevel"];
             Quality = (int)jsondata["quality"];
         }
         catch (Exception e)
         {
             Trace.LogError(e.Message + "; Data:" + e.Data + ";Source: " + e.Source + ";Source:" + e.StackTrace + ";InnerException:" + e.InnerException);
         }
     }


    #region ICard 成员

    public string GetName()
    {
        return Name;
    }

    public string GetIcon()
    {
        return Icon;
    }

    public string GetIconMask()
    {
        return "控件_玻璃罩";
    }

    /// <summary>
    /// Quality is cast straight to the border enum, and GetBGBorder uses the same value.
    /// </summary>
    public CardBorderType GetBorderType()
    {
        return (CardBorderType)Quality;
    }

    public CardBorderType GetBGBorder()
    {
        return (CardBorderType)Quality;
    }

    public RewardType GetItemType()
    {
        return Type;
    }

    #endregion
}
