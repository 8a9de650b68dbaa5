/*
 * Holds the current star-versus-boss event read from JSON: state, fight state, record ID, start
 * and end times, the star player's ID, name and card ID, and a reward bag list. IsMe compares the
 * star's player ID with the logged-in user's.
 */
using System;
using UnityEngine;

/// <summary>
/// 明星VS BOSS 信息
/// </summary>
public class StarVsBossInfo : IJsonSerialize
{
    public DateTime StartTime;
    public DateTime EndTime;
    public string BossBG;
    /// <summary>
    /// 战斗的状态
    /// </summary>
    public StarVsBossVsState VsState;
    /// <summary>
    /// 当前状态
    /// </summary>
    public StarVsBossState State;
    public string StarName;
    public int StarID;
    public int StarStaticID;
    public BagList RewardItems;

    public int ReloadID;

    public bool IsMe
    {
        get
        {
            return StarID == Global.GetInstance().user.playerid;
        }
    }

    public void Deserialize(MiniJsonData jsondata)
    {       
        State = (StarVsBossState)(int)jsondata["state"];
        VsState = (StarVsBossVsState)(int)jsondata["fightState"];
        ReloadID = (int)jsondata["fightRecordId"];
        StartTime = Global.GetWebDate(jsondata["startTime"].ToString());
        EndTime = Global.GetWebDate(jsondata["endTime"].ToString());
        StarID = (int)jsondata["playerId"];
        StarName = jsondata["playerName"].ToString();
        StarStaticID = (int)jsondata["playerStaticId"];        
        RewardItems = new BagList();
        // rewardList is wrapped in a new MiniJsonData so its listData can go to a fresh BagList,
        // replacing any earlier rewards.
        RewardItems.Deserialize(new MiniJsonData(jsondata["rewardList"]).listData);
    }
}
