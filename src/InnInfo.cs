/*
 * Models the player's inn job and any robbery of it. InnInfo.Deserialize reads one server object
 * into the job's times, helpers, rewards and curse data. It then looks the job config up in
 * Global's innConfigData by WorkID, derives Status from the rewards and hands an optional robDto
 * to RobInfo. RobInfo reads the robber cards, marks the winners and loads the config of the job
 * being robbed. Both catch and log any failure, so fields after the failing key keep their earlier
 * values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public enum InnStatus
{
    UnJob,//未打工
    EndJob,//完成打工
    ToJob,//未完成打工
    BeRob,//被抢劫
}
//客栈数据
public class InnInfo : IJsonSerialize
{
    /// <summary>
    /// 打工配置数据
    /// </summary>
    public int WorkID;
    /// <summary>
    /// 实例化的静态对象
    /// </summary>
    public InnConfigItem ConfigItem;
    /// <summary>
    /// 员工打工的状态
    /// </summary>
    public InnStatus Status;

    /// <summary>
    /// 打工类型
    /// </summary>
    public InnType JobType;
    /// <summary>
    /// 打工开始时间
    /// </summary>
    public DateTime JobBeginTime;
    /// <summary>
    /// 打工结束时间
    /// </summary>
    public DateTime JobEndTime;
    /// <summary>
    /// vip延时加成时间 按秒算
    /// </summary>
    public int VipAdd;
    /// <summary>
    /// 协助玩家
    /// </summary>
    public InnCardItem[] JobCards;
    /// <summary>
    /// 打工结束时获取的元宝数
    /// </summary>
    public int JobGetGold;
    /// <summary>
    /// 打工结束时获取的银两数
    /// </summary>
    public int JobGetSli;
    /// <summary>
    /// 打工结束时获取的体力数
    /// </summary>
    public int JobGetEnergy;
    /// <summary>
    /// 被抢劫的玩家名字
    /// </summary>
    public string RobName;
    /// <summary>
    /// 被抢劫的玩家Id
    /// </summary>
    public int RobPlayerId;

    /// <summary>
    /// 当前诅咒点数
    /// </summary>
    public int CurseCount;
    /// <summary>
    /// 诅咒点数退还时间
    /// </summary>
    public DateTime CurseETime;
    /// <summary>
    /// 诅咒效果
    /// </summary>
    public int CurseEffect;
    /// <summary>
    /// 最大诅咒效果
    /// </summary>
    public int CurseEffectMax;
    /// <summary>
    /// 诅咒花费
    /// </summary>
    public int CurseGold;
    /// <summary>
    /// 抢劫信息
    /// </summary>
    public RobInfo robInfo;

    /// <summary>
    /// 寻宝奖励银两
    /// </summary>
    public int ToSltRobSli;
    /// <summary>
    /// 被抢次数
    /// </summary>
    public int HasBeRob;

    public InnInfo() { }

    public InnInfo(MiniJsonData jsondata)
    {
        Deserialize(jsondata);
    }

    /// <summary>
    /// 是否黄金类型
    /// </summary>
    public bool IsGoldJob
    {
        // InnConfigItem.Init maps non-silver configs to WorkType + 3, so WorkType 2 gives 5,
        // BlueGlod, which counts as gold.
        get { return (int)JobType > 3; }
    }
    /// <summary>
    /// 总时间
    /// </summary>
    public TimeSpan TotleTime
    {
        get
        {
            // An empty stime leaves JobBeginTime at DateTime.MinValue on a new object, making this
            // span run from there to JobEndTime.
            return JobEndTime - JobBeginTime;
        }
    }

    /// <summary>
    /// 反序列化函数
    /// 子类一定要重写
    /// </summary>
    /// <param name="jsondata"></param>
    public virtual void Deserialize(MiniJsonData jsondata)
    {
        try
        {
            WorkID = (int)jsondata["workId"];
            VipAdd = (int)jsondata["vipAdd"];
            // Empty times leave the previous value in place rather than clearing it; the same
            // holds for curseEtime.
            if (jsondata["stime"].ToString() != string.Empty)
            {
                JobBeginTime = Global.GetWebDate(jsondata["stime"].ToString());
            }
            if (jsondata["etime"].ToString() != string.Empty)
            {
                JobEndTime = Global.GetWebDate(jsondata["etime"].ToString());
            }
            // robEnergy becomes the energy gained, and it counts in the reward test that sets
            // Status.
            JobGetEnergy = (int)jsondata["robEnergy"];
            RobPlayerId = (int)jsondata["robPlayerId"];
            RobName = jsondata["robName"].ToString().ToString();
            HasBeRob = (int)jsondata["robState"];

            List<object> helpData = jsondata["helpList"] as List<object>;
            // A missing or empty helpList gives null, not an empty array.
            if (helpData != null && helpData.Count != 0)
            {
                JobCards = new InnCardItem[helpData.Count];
                for (int i = 0; i < helpData.Count; i++)
                {
                    JobCards[i] = new InnCardItem(new MiniJsonData(helpData[i]));
                }
            }
            else
            {
                JobCards = null;
            }
            CurseCount = (int)jsondata["curseCount"];
            if (jsondata["curseEtime"].ToString() != string.Empty)
            {
                CurseETime = Global.GetWebDate(jsondata["curseEtime"].ToString());
            }
            CurseEffect = (int)jsondata["curseEffect"];
            CurseEffectMax = (int)jsondata["curseEffectMax"];
            CurseGold = (int)jsondata["curseGold"];
            // WorkID 0 means UnJob. Otherwise any nonzero gold, silver or energy gives BeRob or
            // EndJob by the rob flag, and all zero gives ToJob. For example, a gold job with
            // workRewardCount 50 and rob false is EndJob with JobGetGold 50.
            if (WorkID == 0)
            {
                Status = InnStatus.UnJob;
            }
            else
            {
                Status = InnStatus.EndJob;
                // If no config is found, the next line throws and the catch skips the rest,
                // including robDto and robSearchSilver.
                ConfigItem = Global.GetInstance().innConfigData.GetInnConfig(WorkID);
                JobType = ConfigItem.innType;
                int jobGetNum = (int)jsondata["workRewardCount"];
                // Only one of JobGetGold and JobGetSli is written. The other keeps its earlier
                // value, which also counts in the test below.
                if (IsGoldJob)//黄金类型
                {
                    JobGetGold = jobGetNum;
                }
                else
                {
                    JobGetSli = jobGetNum;
                }
                if (JobGetGold != 0 || JobGetSli != 0 || JobGetEnergy != 0)
                {
                    // rob is read only when some reward is nonzero, and must then be a JSON
                    // boolean.
                    if ((bool)jsondata["rob"])
                    {
                        Status = InnStatus.BeRob;
                    }
                    else
                    {
                        Status = InnStatus.EndJob;
                    }
                }
                else
                {
                    Status = InnStatus.ToJob;
                }
            }
            // A null robDto keeps the previous robInfo; a missing key throws in the indexer
            // instead.
            if (jsondata["robDto"] != null)
            {
                MiniJsonData rob = new MiniJsonData(jsondata["robDto"]);
                this.DeserializeRob(rob);
            }

            ToSltRobSli = (int)jsondata["robSearchSilver"];
        }
        catch (System.Exception e)
        {
            UnityEngine.Debug.LogError(e.Message + "; Data:" + e.Data
                + ";Source: " + e.Source
                + ";Source:" + e.StackTrace
                + ";InnerException:" + e.InnerException);
        }
    }

    /// <summary>
    /// Replaces robInfo with a new RobInfo parsed from robData.
    /// </summary>
    public void DeserializeRob(MiniJsonData robData)
    {
        robInfo = new RobInfo(robData);
    }
}
//被抢夺数据
public class RobInfo : IJsonSerialize
{
    /// <summary>
    /// 要抢夺的玩家ID
    /// </summary>
    public int ToRobPlayerId;
    /// <summary>
    /// 打工配置数据
    /// </summary>
    public int WorkID;
    /// <summary>
    /// 防守玩家所在服
    /// </summary>
    public int ServerID;
    /// <summary>
    /// 实例化的静态对象
    /// </summary>
    public InnConfigItem ConfigItem;
    /// <summary>
    /// 劫匪数据
    /// </summary>
    public InnCardItem[] RobCards;
    /// <summary>
    /// 抢劫花费
    /// </summary>
    public int CostEnergy;


    public RobInfo() { }

    public RobInfo(MiniJsonData jsondata)
    {
        Deserialize(jsondata);
    }

    /// <summary>
    /// 反序列化函数
    /// 子类一定要重写
    /// </summary>
    /// <param name="robData"></param>
    public virtual void Deserialize(MiniJsonData robData)
    {
        try
        {
            ToRobPlayerId = (int)robData["robPlayerId"];
            
            // As with helpList, an absent or empty robList gives null RobCards.
            List<object> helpData = robData["robList"] as List<object>;
            if (helpData != null && helpData.Count != 0)
            {
                RobCards = new InnCardItem[helpData.Count];
                for (int i = 0; i < helpData.Count; i++)
                {
                    RobCards[i] = new InnCardItem(new MiniJsonData(helpData[i]));
                }
            }
            else
            {
                RobCards = null;
            }
            // robInfo is a comma-separated list of player IDs whose cards get HasWin: "7,9" with
            // cards for players 7 and 8 marks only player 7. A non-empty list with null RobCards
            // throws.
            string str = robData["robInfo"].ToString();
            if (!string.IsNullOrEmpty(str))
            {
                string[] playerIds = str.Split(',');
                for (int i = 0; i < playerIds.Length; i++)
                {
                    if (playerIds[i] != string.Empty)
                    {
                        for (int j = 0; j < RobCards.Length; j++)
                        {
                            if (int.Parse(playerIds[i]) == RobCards[j].PlayerID)
                            {
                                RobCards[j].HasWin = true;
                            }
                        }
                    }
                }
            }
            CostEnergy = (int)robData["costEnergy"];
            WorkID = (int)robData["robWorkId"];
            // serverId is optional; Contains guards it, so its absence keeps ServerID unchanged.
            if (robData.Contains("serverId"))
            {
                ServerID = (int)robData["serverId"];
            }
            // The config is looked up by the robWorkId read just above.
            ConfigItem = Global.GetInstance().innConfigData.GetInnConfig(WorkID);
        }
        catch (System.Exception e)
        {
            UnityEngine.Debug.LogError(e.Message + "; Data:" + e.Data
                + ";Source: " + e.Source
                + ";Source:" + e.StackTrace
                + ";InnerException:" + e.InnerException);
        }
    }
}
