/*
 * Keeps one shared copy of inn, robbery and assist state and refreshes it from server replies.
 * Each public method sends one request through NetManager, writes the reply into the matching
 * field and then reports the outcome through OnFinish, so callers should read innInfo, robFRList
 * and the assist lists only after the callback. FAListSort and MAListSort keep the two assist
 * lists in display order. The overloads that take a playerId either update one member in place or
 * reload the whole list, depending on the state code the server returns.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
public class InnDataManage
{
    /// <summary>
    /// The single instance, created on the first GetInstance call.
    /// </summary>
    private static InnDataManage _impl;
    public InnInfo innInfo = new InnInfo();
    public List<RobFightRecord> robFRList = new List<RobFightRecord>();
    /// <summary>
    /// Null until GetMyselfAssistList first succeeds, and set back to null when an invite reply
    /// asks for a reload.
    /// </summary>
    public MyselfAssistItem msItem;
    public FansAssistItem fsItem = new FansAssistItem();
    /// <summary>
    /// Like msItem, null until loaded; once loaded, it refers to msItem.fansMembers.
    /// </summary>
    public List<GuildMember> mAItemList;
    /// <summary>
    /// Replaced by fsItem.guildMembers on each successful GetFansAssistList, so it refers to that
    /// same list.
    /// </summary>
    public List<GuildMember> fAItemList = new List<GuildMember>();
    public InnDataManage()
    {
    }

    public static InnDataManage GetInstance()
    {
        if (_impl == null)
            _impl = new InnDataManage();
        return _impl;
    }

    public void GetInnInfo(MonoBehaviour mono, OnFinish onFinish)
    {
        NetManager.GetInnInfo(mono, receive =>
        {
            if (receive.isComplate)
            {
                // A fresh InnInfo is built on every success, so fields absent from the reply do
                // not carry over from the previous state.
                innInfo = new InnInfo();
                innInfo.Deserialize(receive.body);
                onFinish(true);
            }
            else
                onFinish(false);
        });
    }

    public void StartInnWork(MonoBehaviour mono, int workId, OnFinish onFinish)
    {
        NetManager.StartInnWork(mono, workId, receive =>
        {
            if (receive.isComplate)
            {
                innInfo = new InnInfo();
                innInfo.Deserialize(receive.body);
                onFinish(true);
            }
            else
                onFinish(false);
        });
    }

    public void InnCurse(MonoBehaviour mono, OnFinish onFinish)
    {
        NetManager.InnCurse(mono, receive =>
        {
            if (receive.isComplate)
                onFinish(true);
            else
                onFinish(false);
        });
    }

    public void GetInnReward(MonoBehaviour mono, OnFinish onFinish)
    {
        NetManager.GetInnReward(mono, receive =>
        {
            if (receive.isComplate)
            {
                innInfo = new InnInfo();
                // Here the inn data is nested under innDto instead of forming the whole body.
                innInfo.Deserialize(new MiniJsonData(receive.body["innDto"]));
                onFinish(true);
            }
            else
                onFinish(false);
        });
    }

    public void SltInnRob(MonoBehaviour mono, OnFinish onFinish)
    {
        NetManager.SltInnRob(mono, receive =>
        {
            if (receive.isComplate)
            {
                // The robSearchSilver value is stored even when no robDto comes back; without a
                // robDto the result is false.
                innInfo.ToSltRobSli = (int)receive.body["robSearchSilver"];
                if (receive.body["robDto"] != null)
                {
                    innInfo.DeserializeRob(new MiniJsonData(receive.body["robDto"]));
                    onFinish(true);
                }
                else
                    onFinish(false);
            }
            else
                onFinish(false);
        });
    }

    public void GetRobFightRecord(MonoBehaviour mono, OnFinish onFinish)
    {
        NetManager.GetRobFightRecord(mono, receive =>
        {
            if (receive.isComplate)
            {
                robFRList = JsonListBase<RobFightRecord>.Deserializes(receive.body.listData);
                // The records are kept in the reverse of the order the server sends them.
                robFRList.Reverse();
                onFinish(true);
            }
            else
                onFinish(false);
        });
    }

    public void GetFansAssistList(MonoBehaviour mono, OnFinish onFinish)
    {
        NetManager.GetFansAssist(mono, receive =>
        {
            if (receive.isComplate)
            {
                fsItem.Deserialize(receive.body);
                fAItemList = fsItem.guildMembers;
                // Sorted so that members with a higher FansState come first, with ties broken by
                // higher teampower.
                fAItemList.Sort(FAListSort);
                onFinish(true);
            }
            else
                onFinish(false);
        });
    }
    public void GetFansAssistList(MonoBehaviour mono, int playerId, OnFinish onFinish)
    {
        NetManager.GetFansAssist(mono, playerId, receive =>
        {
            if (receive.isComplate)
            {
                // The reply body is a plain string state code. Code 1 marks the invited member in
                // place; codes 2 and 3 reload the list in the background and show a message; other
                // codes do nothing here.
                int state = int.Parse(receive.body.strData);
                if (state == 1)
                {
                    foreach (var item in fAItemList)
                    {
                        if (playerId == item.playerid)
                        {
                            item.FansState = 1;
                            item.FansAssistState = true;
                        }
                    }
                    onFinish(true);
                }
                else if (state == 2)
                {
                    // The empty delegate discards the result of the reload.
                    GetFansAssistList(mono, delegate { });
                    UIAlter.ShowInfo("邀请达到上限");
                }
                else if (state == 3)
                {
                    GetFansAssistList(mono, delegate { });
                    UIAlter.ShowInfo("不是同一个粉丝团");
                }

            }
            else
                onFinish(false);
        });
    }
    private int FAListSort(GuildMember fA1, GuildMember fA2)
    {
        // Descending comparer: for example, FansState 1 sorts before 0, and between two members
        // with equal state, a teampower of 5000 sorts before 3000.
        if (fA1.FansState < fA2.FansState)
            return 1;
        if (fA1.FansState > fA2.FansState)
            return -1;
        if (fA1.teampower < fA2.teampower)
            return 1;
        if (fA1.teampower > fA2.teampower)
            return -1;
        return 0;
    }

    public void GetMyselfAssistList(MonoBehaviour mono, OnFinish onFinish)
    {
        NetManager.GetMyselfAssist(mono, receive =>
        {
            if (receive.isComplate)
            {
                // Both fields are rebuilt, so a reload never mixes with the previous list.
                msItem = new MyselfAssistItem();
                mAItemList = new List<GuildMember>();
                msItem.Deserialize(receive.body);
                mAItemList = msItem.fansMembers;
                mAItemList.Reverse();
                mAItemList.Sort(MAListSort);
                onFinish(true);
            }
            else
                onFinish(false);
        });
    }

    public void GetMyselfAssistList(MonoBehaviour mono, int playerId, OnFinish onFinish)
    {
        NetManager.GetMyselfAssist(mono, playerId, receive =>
        {
            if (receive.isComplate)
            {
                // Code 1 marks the member in place and re-sorts. Codes 0 and 2 clear the cached
                // data and reload it, then report false whatever the reload result.
                int state = int.Parse(receive.body.strData);
                if (state == 1)
                {
                    // mAItemList must already have been loaded by GetMyselfAssistList before this
                    // reply arrives.
                    foreach (var item in mAItemList)
                    {
                        if (playerId == item.playerid)
                        {
                            item.MyState = 1;
                            item.MyselfState = true;
                        }
                    }
                    mAItemList.Reverse();
                    mAItemList.Sort(MAListSort);
                    onFinish(true);
                }
                else if (state == 0 || state == 2)
                {
                    msItem = null;
                    mAItemList = null;
                    GetMyselfAssistList(mono, (isSuccess) =>
                    {
                        onFinish(false);
                    });

                }
            }
            else
                onFinish(false);
        });
    }

    private int MAListSort(GuildMember mA1, GuildMember mA2)
    {
        // Orders only by MyState, highest first; members with equal state compare as 0.
        if (mA1.MyState < mA2.MyState)
            return 1;
        if (mA1.MyState > mA2.MyState)
            return -1;
        return 0;
    }

}
