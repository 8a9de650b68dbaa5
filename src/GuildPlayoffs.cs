/*
 * Holds the state of guild playoff matches. Deserialize reads the times, state, ranking and cheer
 * data, then stores the two match lists under the index of the current Type. RecordDeserialize
 * fills the lists for any given Type. Deserializes turns raw entries into GuildVSInfo objects,
 * moves matches involving the user's guild to the front, and sets hasPlayOffs when it finds one.
 */
using System;

/// <summary>
/// 联盟战比赛基本数据
/// </summary>
public class GuildPlayoffs : IJsonSerialize
{
    public DateTime StartTime;
    public DateTime EndTime;
    private PlayoffsType _Type;
    /// <summary>
    /// 是否到下一强
    /// </summary>
    public bool TypeChange;
    /// <summary>
    /// Five slots per list, indexed by the integer value of PlayoffsType. Slots for rounds that
    /// have not been loaded stay null.
    /// </summary>
    public System.Collections.Generic.List<GuildVSInfo>[] FightListA = new System.Collections.Generic.List<GuildVSInfo>[5];
    public System.Collections.Generic.List<GuildVSInfo>[] FightListB = new System.Collections.Generic.List<GuildVSInfo>[5];
    public PlayoffsState State = PlayoffsState.UnStart;
    public int Ranking;
    public bool isCheer;
    public bool isStar = false;
    public bool isFightA = true;
    /// <summary>
    /// 有季后赛。。
    /// </summary>
    public bool hasPlayOffs = false;
    public bool hasFightB = true;
    public bool isReady = false;
    /// <summary>
    /// 鲜花数
    /// </summary>
    public int CheerFlower;

    public PlayoffsType Type
    {
        get { return _Type; }
        set
        {
            if (_Type != value)
            {
                // TypeChange is only ever set here; nothing in this class clears it.
                TypeChange = true;
                _Type = value;
            }
        }
    }

    public void Deserialize(MiniJsonData jsondata)
    {
        StartTime = Global.GetWebDate(jsondata["startTime"].ToString());
        EndTime = Global.GetWebDate(jsondata["endTime"].ToString());
        EndTime = EndTime.AddSeconds(10);

        int startState = (int)jsondata["startState"];
        State = (PlayoffsState)startState;
        Ranking = (int)jsondata["ranking"];

        isCheer = (int)jsondata["cheer"] == 0 ? false : true;
        CheerFlower = (int)jsondata["cheerFlower"];

        // Rankings 33 to 63 set isFightA to false. Nothing here sets it back, so a later ranking
        // outside that range keeps false.
        if (Ranking > 32 && Ranking < 64)
        {
            isFightA = false;
        }

        FightListA[(int)Type] = Deserializes(jsondata["fightList1"] as System.Collections.Generic.List<object>);
        var listB = jsondata["fightList2"] as System.Collections.Generic.List<object>;
        // hasFightB is only ever cleared. One empty second list keeps it false for all later
        // reads, including in RecordDeserialize.
        if (listB == null || listB.Count == 0)
        {
            hasFightB = false;
        }
        FightListB[(int)Type] = Deserializes(jsondata["fightList2"] as System.Collections.Generic.List<object>);
        // hasPlayOffs is set by the Deserializes calls above when a match involves the user's
        // guild, so isStar is refreshed only then.
        if (hasPlayOffs)
        {
            this.isStar = Global.GetInstance().userGuild.guildJob == GuildJobType.Star;
        }
    }

    public void RecordDeserialize(PlayoffsType Type, MiniJsonData jsondata)
    {
        FightListA[(int)Type] = Deserializes(jsondata["fightList1"] as System.Collections.Generic.List<object>);
        var listB = jsondata["fightList2"] as System.Collections.Generic.List<object>;
        if (listB == null || listB.Count == 0)
        {
            hasFightB = false;
        }
        FightListB[(int)Type] = Deserializes(listB);
    }

    public System.Collections.Generic.List<GuildVSInfo> Deserializes(System.Collections.Generic.List<object> jsondata)
    {
        System.Collections.Generic.List<GuildVSInfo> dataList = new System.Collections.Generic.List<GuildVSInfo>();
        if (jsondata != null && jsondata.Count > 0)
        {
            int mGuildID = Global.GetInstance().user.guildID;
            jsondata.ForEach(
                (jsonData) =>
                {
                    GuildVSInfo item = new GuildVSInfo();
                    item.Deserialize(new MiniJsonData(jsonData));
                    // A match involving the user's guild on either side is inserted at index 0.
                    // With several such matches, the last one read ends up first.
                    if ((item.LeftUser != null && mGuildID == item.LeftUser.GuildId)
                        || (item.RightUser != null && mGuildID == item.RightUser.GuildId))
                    {
                        this.hasPlayOffs = true;
                        dataList.Insert(0, item);
                    }
                    else
                    {
                        dataList.Add(item);
                    }
                }
                );
        }
        return dataList;
    }
}
