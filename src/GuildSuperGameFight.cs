/*
 * Reads the guild qualifier phase and single match results from JSON. GuildQualifiers derives its
 * state from the sign-up value, then lets a started or ended startState override it, and parses
 * its played matches into GuildVSInfo objects. GuildVSInfo reads both sides as FightUserItem and
 * splits the record ids. It also turns the comma-separated per-game result string into per-game
 * outcomes, an overall result and the number of finished games. PlayoffsFightInfo reads nothing
 * from its JSON.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 联盟资格赛阶段
/// </summary>
public class GuildQualifiers : IJsonSerialize
{
    /// <summary>
    /// 开始时间
    /// </summary>
    public DateTime StartTime;
    /// <summary>
    /// 比赛时间结束
    /// </summary>
    public DateTime EndTime;
    /// <summary>
    /// 当前状态
    /// </summary>
    public QualifierState State;

    /// <summary>
    /// 是否已报名
    /// </summary>
    public bool isSignUp;
    /// <summary>
    /// 已经参加比赛的次数
    /// </summary>
    public int JoinCount;
    /// <summary>
    /// 已经进行的战斗记录
    /// </summary>
    public List<GuildVSInfo> FightInfo;
    /// <summary>
    /// 战斗限制
    /// </summary>
    public int FightLimit;
    /// <summary>
    /// 胜利的场次
    /// </summary>
    public int WinCount;
    /// <summary>
    /// 排名
    /// </summary>
    public int Ranking;
    /// <summary>
    /// 塔积分情况
    /// </summary>
    public int BabelScore;
    /// <summary>
    /// 要求通关塔区域
    /// </summary>
    public int ReqTowerScore;
    /// <summary>
    /// 联盟积分
    /// </summary>
    public int QualifiersScore;
    /// <summary>
    /// 首败积分
    /// </summary>
    public int FQualifiersScore;
    /// <summary>
    /// 积分排名
    /// </summary>
    public int QualifiersRank;
    /// <summary>
    /// 组队战力
    /// </summary>
    public int TeamPower;

    public void Deserialize(MiniJsonData jsondata)
    {
        State = (QualifierState)(int)jsondata["signUp"];
        if (State == QualifierState.Ready)
        {
            // isSignUp comes from the signUp value alone, before startState can change State.
            isSignUp = true;
        }
        else
        {
            isSignUp = false;
        }
        // startState 1 forces Start and 2 forces End. Any other value keeps the state read from
        // signUp.
        int startState = (int)jsondata["startState"];
        if (startState == 1)
        {
            State = QualifierState.Start;
        }
        else if (startState == 2)
        {
            State = QualifierState.End;
        }

        StartTime = Global.GetWebDate(jsondata["startTime"].ToString());
        EndTime = Global.GetWebDate(jsondata["endTime"].ToString());
        EndTime = EndTime.AddSeconds(10);
        TeamPower = (int)jsondata["fightForce"];
        BabelScore = (int)jsondata["towerScore"];
        ReqTowerScore = (int)jsondata["reqTowerScore"];
        QualifiersScore = (int)jsondata["guildGameScore"];
        JoinCount = (int)jsondata["joinCount"];
        WinCount = (int)jsondata["winCount"];
        FQualifiersScore = (int)jsondata["firstGuildGameScore"];
        FightLimit = (int)jsondata["fightCount"];
        Ranking = (int)jsondata["ranking"];
        // If fightList is not a list, the cast yields null, and that null is what gets passed on.
        FightInfo = JsonListBase<GuildVSInfo>.Deserializes(jsondata["fightList"] as List<object>);
    }
}

/// <summary>
/// 战斗信息
/// </summary>
public class GuildVSInfo : IJsonSerialize
{
    /// <summary>
    /// 左边玩家信息
    /// </summary>
    public FightUserItem LeftUser;
    /// <summary>
    /// 右边玩家信息
    /// </summary>
    public FightUserItem RightUser;
    /// <summary>
    /// 战局id数组
    /// </summary>
    public string[] Battlefields;
    /// <summary>
    /// 比分区间
    /// </summary>
    public string StrScore;
    /// <summary>
    /// 胜方
    /// </summary>
    public int[] WinCount;
    /// <summary>
    /// 已结束战局
    /// </summary>
    public int Count;
    /// <summary>
    /// 胜方
    /// </summary>
    public int WinStateL;



    public void Deserialize(MiniJsonData jsondata)
    {
        // A missing side leaves that user null. Deserializes in GuildPlayoffs checks both sides
        // for null.
        if (jsondata["left"] != null)
        {
            LeftUser = new FightUserItem();
            LeftUser.Deserialize(new MiniJsonData(jsondata["left"]));
        }
        else
        {
            LeftUser = null;
        }

        if (jsondata["right"] != null)
        {
            RightUser = new FightUserItem();
            RightUser.Deserialize(new MiniJsonData(jsondata["right"]));
        }
        else
        {
            RightUser = null;
        }
        StrScore = jsondata["scoreStr"].ToString();
        string battles = jsondata["fightRecordId"].ToString();
        // Record ids are comma-separated and kept as strings.
        Battlefields = battles.Split(',');
        string win = jsondata["winStr"].ToString();
        string[] winlist = win.Split(',');
        WinCount = new int[3];
        int WinC = 0;
        int LoseC = 0;
        string result = string.Empty;
        // Only the first three results are read: 1 counts as a win, 2 as a loss, and anything else
        // as unplayed. For example, 1,2,1 gives WinCount 1,2,1, WinStateL 1 and Count 3, while 2,0
        // gives WinStateL 2 and Count 1.
        for (int i = 0; i < winlist.Length; i++)
        {
            if (i > 2) break;
            result = winlist[i];
            if (result == "1")
            {
                WinCount[i] = 1;
                WinC++;
            }
            else if (result == "2")
            {
                WinCount[i] = 2;
                LoseC++;
            }
            else
            {
                WinCount[i] = 0;
            }
        }

        // WinStateL is 0 on a tie, including when no game finished. It is 1 when wins lead and 2
        // when losses lead.
        if (WinC == LoseC)
        {
            WinStateL = 0;
        }
        else if (WinC > LoseC)
        {
            WinStateL = 1;
        }
        else
        {
            WinStateL = 2;
        }
        Count = WinC + LoseC;
    }
}

/// <summary>
/// 联盟战的结果，暂时
/// </summary>
public class PlayoffsFightInfo : IJsonSerialize
{
    public int WinnerID;
    /// <summary>
    /// Nothing is read, so WinnerID keeps its default of 0.
    /// </summary>
    public void Deserialize(MiniJsonData jsondata)
    {
    }
}
