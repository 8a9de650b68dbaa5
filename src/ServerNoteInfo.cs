/*
 * Holds server announcements and timed bonus activities, plus small notification records. A
 * ServerNoteInfo instance loads announcements once and groups them by type. The static part
 * receives activity JSON, either by its own request or handed in, and sorts it by tempId. It then
 * splits the list against server time into running activities and upcoming tips grouped by title.
 * Per-type getters look up an item's multiplier in the running list, and a static flag per type
 * lets them skip the scan once that type proves absent, until a new request resets the flags.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ActiveNoteItem : IJsonSerialize
{
    public int ID;
    public float Multiple;
    public DateTime StartTime;
    public DateTime EndTime;
    public string Note;
    public string Title;
    public int process;
    public int tempId;
    public List<BagItem> BagItems;
    public bool isAll;

    public List<int> IDs = new List<int>();


    /// <summary>
    /// Splits Note on ';'. An empty Note yields one empty entry, and a null Note throws.
    /// </summary>
    public string[] Notes
    {
        get
        {
            return Note.Split(';');
        }

    }

    /// <summary>
    /// Uses the local clock with strict bounds, unlike the server-time filtering in ServerNoteInfo.
    /// </summary>
    public bool isStart()
    {
        return StartTime < DateTime.Now && EndTime > DateTime.Now;
    }

    public void Deserialize(MiniJsonData jsondata)
    {
        this.ID = (int)jsondata["id"];
        this.Multiple = float.Parse(jsondata["multiple"].ToString());
        this.Title = jsondata["name"].ToString();
        this.process = (int)jsondata["process"];
        this.Note = jsondata["intro"].ToString();
        this.tempId = int.Parse(jsondata["tempId"].ToString());
        // BagItems is assigned only for a non-empty reward list; otherwise it keeps its previous
        // value, which is null on a new item.
        List<object> l = jsondata["reward"] as List<object>;
        if (l != null && l.Count > 0)
        {
            this.BagItems = JsonListBase<BagItem>.Deserializes(l);
        }

        isAll = false;
        // ids is comma-separated. Empty segments are skipped, and any 0 marks the activity as
        // applying to all items. For example, "3,0,5" gives IDs [3,0,5] with isAll true, and
        // "4,,7" gives [4,7] with isAll false.
        string[] groups = jsondata["ids"].ToString().Split(',');
        IDs = new List<int>();
        int id = 0;
        for (int i = 0; i < groups.Length; i++)
        {
            if (groups[i].Length > 0)
            {
                id = int.Parse(groups[i]);
                if (id == 0)
                {
                    isAll = true;
                }
                IDs.Add(id);
            }
        }

        this.StartTime = Global.GetWebDate(jsondata["startTime"].ToString());
        this.EndTime = Global.GetWebDate(jsondata["endTime"].ToString());
    }
}
[Serializable]
public class GameHelpItem
{
    public int ID;
    public string Note;
    public string Title;

    /// <summary>
    /// XmlIgnore keeps the derived Notes out of XML serialization, so only Note is stored.
    /// </summary>
    [System.Xml.Serialization.XmlIgnoreAttribute]
    public string[] Notes
    {
        get
        {
            return Note.Split(';');
        }
        
    }

}
[Serializable]
public class GameSmallHelpItem
{
    public int ID;
    public string Note;
}
public class ServerNoteInfo
{
    #region 公告信息
    /// <summary>
    /// noteList stays null until a successful LoadNote, and Init builds _notes from it.
    /// </summary>
    public List<ServerNoteItem> noteList;
    private Dictionary<E_ServerNote_Type, List<ServerNoteItem>> _notes;
    #endregion

    #region 奇门活动
    /// <summary>
    /// activeList holds activities started and not ended. activeListTips holds those not ended that
    /// start within ActiveDay days, started ones included. activeListTipsDic groups the tips by
    /// Title.
    /// </summary>
    public static List<ActiveNoteItem> activeList;
    public static List<ActiveNoteItem> activeListTips;

    private static List<ActiveNoteItem> activeLs;
    public static Dictionary<string, List<ActiveNoteItem>> activeListTipsDic;

    #endregion

    public E_ServerNote_Type newNoteType = E_ServerNote_Type.Active;

    /// <summary>
    /// A loaded list returns success without a request. A failed request leaves noteList null, so a
    /// later call asks again.
    /// </summary>
    public void LoadNote(MonoBehaviour mono, OnFinish onFinish)
    {
        if (noteList != null)
        {
            onFinish(true);
            return;
        }
        NetManager.GetServerNote(mono, delegate(NetReceive receive)
        {
            if (receive.isComplate)
            {
                // noteList is set and grouped before onFinish runs, so the callback can already
                // use GetNotes.
                noteList = JsonListBase<ServerNoteItem>.Deserializes(receive.body.listData);
                Init();
                onFinish(true);
            }
            else
            {
                onFinish(false);
            }
        });
    }

    private void Init()
    {
        _notes = new Dictionary<E_ServerNote_Type, List<ServerNoteItem>>(); ;
        foreach (ServerNoteItem item in noteList)
        {
            if (!_notes.ContainsKey(item.Type))
            {
                _notes[item.Type] = new List<ServerNoteItem>();
            }
            _notes[item.Type].Add(item);
        }


        //设置最新消息类型
        if (noteList.Count > 0)
        {
            newNoteType = noteList[0].Type;
        }
    }

    /// <summary>
    /// Needs a prior successful LoadNote, since _notes is null until Init. An unknown type returns
    /// a fresh empty list. A known type returns the stored list itself, so changes made to it show
    /// up in later calls.
    /// </summary>
    public List<ServerNoteItem> GetNotes(E_ServerNote_Type type)
    {
        if (!_notes.ContainsKey(type))
        {
            return new List<ServerNoteItem>();
        }

        return _notes[type];
    }

    #region 获取奇门信息

    /// <summary>
    /// 获取活动信息
    /// </summary>
    /// <param name="onback"></param>
    public static void GetActiveInfo(OnFinish onback)
    {
        // When ActiveRef is set, the flag is cleared, every per-type Has flag is turned back on
        // and a request is made. Otherwise the cached lists are reported ready at once.
        if (ActiveRef)
        {
            ActiveRef = false;

            HasShopDis = true;
            HasActiveCopy = true;
            HasACopyC = true;
            HasCopyC = true;
            HasCopyExp = true;
            HasCopyGold = true;
            HasDanExchange = true;
            HasGemSynth = true;
            HasACopyOpenTime = true;
            HasInnSilver = true;
            HasInnGold = true;

            NetManager.GetActiveInfo(MonoMainScene.mono, new NetManager.callback((receive) =>
            {
                if (receive.isComplate)
                {
                    List<object> l = receive.body.listData;
                    DeserializesActive(l);

                    onback(true);
                }
                else
                {
                    onback(false);
                }
            }));
        }
        else
        {
            onback(true);
        }
    }
    /// <summary>
    /// True means the next GetActiveInfo(OnFinish) call requests activities; both entry points
    /// clear it.
    /// </summary>
    public static bool ActiveRef = true;
    static void GetActiveInfo()
    {
        activeList = new List<ActiveNoteItem>();
        activeListTips = new List<ActiveNoteItem>();
        activeListTipsDic = new Dictionary<string, List<ActiveNoteItem>>();
        foreach (ActiveNoteItem item in activeLs)
        {
            // Take ActiveDay 3 and server time at noon on day 10. An item from day 12 to day 15
            // has t of 1.5 days and becomes a tip only. An item from day 8 to day 11 has a
            // negative t and becomes both tip and active. An item that ended on day 9 is skipped.
            TimeSpan t = item.StartTime - GameHeartMgr.GetInstance().ServerTime;
            if (item.EndTime > GameHeartMgr.GetInstance().ServerTime)
            {
                //是否是贴士
                if (t.TotalDays <= Global.GetInstance().gameConfigData.ActiveDay)
                {
                    activeListTips.Add(item);
                }

                //开始了才被添加
                if (item.StartTime < GameHeartMgr.GetInstance().ServerTime)
                {
                    activeList.Add(item);
                }
            }
        }

        //遍历贴士 然后将同标题的穿起来
        if (activeListTips != null && activeListTips.Count != 0)
        {
            foreach (ActiveNoteItem item in activeListTips)
            {
                if (!activeListTipsDic.ContainsKey(item.Title))
                {
                    activeListTipsDic[item.Title] = new List<ActiveNoteItem>();
                }
                activeListTipsDic[item.Title].Add(item);
            }
        }
    }
    /// <summary>
    /// Takes activity data delivered by another response. It marks activities as loaded but leaves
    /// the Has flags unchanged.
    /// </summary>
    public static void GetActiveInfo(List<object> notes)
    {
        ActiveRef = false;
        DeserializesActive(notes);
    }
    static void DeserializesActive(List<object> notes)
    {
        // A null or empty list still rebuilds everything, leaving all activity collections empty.
        activeLs = new List<ActiveNoteItem>();
        if (notes != null && notes.Count > 0)
        {
            activeLs = JsonListBase<ActiveNoteItem>.Deserializes(notes);
            // Sorts ascending by tempId. List.Sort is not stable, so items with equal tempId may
            // come out in any order.
            activeLs.Sort(SortActiveLs);
        }

        GetActiveInfo();
    }
    private static int SortActiveLs(ActiveNoteItem a1, ActiveNoteItem a2)
    {
        if (a1.tempId > a2.tempId)
        {
            return 1;
        }
        else if (a1.tempId < a2.tempId)
        {
            return -1;
        }
        return 0;
    }

    #region 奇门活动


    /// <summary>
    /// 商店购买折扣
    /// </summary>
    public static float GetShopDis(int itemID)
    {
        // Each getter below follows one pattern: a cleared Has flag returns 0 at once; otherwise
        // GetActiveMultiple scans and updates that flag. A result of 0 means no bonus for this
        // item.
        if (HasShopDis)
        {
            return GetActiveMultiple(itemID, ActiveNoteType.ShopDis, ref HasShopDis);
        }
        return 0;
    }


    public static float GetACopyCount(int itemID)
    {
        if (HasACopyC)
        {
            return GetActiveMultiple(itemID, ActiveNoteType.ACopyCount, ref HasACopyC);
        }
        return 0;
    }
    /// <summary>
    /// 活动副本次数有利
    /// </summary>
    public static float GetCopyCount(int itemID)
    {
        if (HasCopyC)
        {
            return GetActiveMultiple(itemID, ActiveNoteType.CopyCount, ref HasCopyC);
        }
        return 0;
    }
    /// <summary>
    /// 活动副本经验有利
    /// </summary>
    public static float GetCopyExp(int itemID)
    {
        if (HasCopyExp)
        {
            return GetActiveMultiple(itemID, ActiveNoteType.CopyExp, ref HasCopyExp);
        }
        return 0;
    }
    /// <summary>
    /// 活动副本金钱有利
    /// </summary>
    public static float GetCopyGold(int itemID)
    {
        if (HasCopyGold)
        {
            // The multiplier is truncated to int before being returned, so 1.5 becomes 1.
            return (int)GetActiveMultiple(itemID, ActiveNoteType.CopyGold, ref HasCopyGold);
        }
        return 0;
    }

    /// <summary>
    /// 兑换丹药活动 折扣
    /// </summary>
    public static float GetDanExchangeMult(int itemID)
    {
        if (HasDanExchange)
        {
            return GetActiveMultiple(itemID, ActiveNoteType.DanExchangeMult, ref HasDanExchange);
        }
        return 0;
    }

    /// <summary>
    /// 宝石合成活动 成功率
    /// </summary>
    public static int GetGemSynthPro(int itemID)
    {
        if (HasGemSynth)
        {
            return (int)GetActiveMultiple(itemID, ActiveNoteType.GemSynthPro, ref HasGemSynth);
        }
        return 0;
    }


    /// <summary>
    /// 副本活动(开启副本期间)
    /// </summary>
    public static float GetACopyOpenTime(int itemID)
    {
        if (HasACopyOpenTime)
        {
            return (int)GetActiveMultiple(itemID, ActiveNoteType.ACopyOpenTime, ref HasACopyOpenTime);
        }
        return 0;
    }

    /// <summary>
    /// 客栈出售折扣
    /// </summary>
    public static float GetInnSilver(int id)
    {
        if (HasInnSilver)
        {
            return GetActiveMultiple(id, ActiveNoteType.InnSilver, ref HasInnSilver);
        }
        return 0;
    }

    /// <summary>
    /// 客栈研究折扣
    /// </summary>
    public static float GetInnGold(int id)
    {
        if (HasInnGold)
        {
            return GetActiveMultiple(id, ActiveNoteType.InnGold, ref HasInnGold);
        }
        return 0;
    }

    #region 获取活动倍数

    /// <summary>
    /// Clears hasActive, then sets it again if any running activity of the type exists, even one
    /// not covering itemID. It returns the first Multiple, in tempId order, whose activity covers
    /// the item through isAll or IDs. For example, a ShopDis activity with IDs [3,5] and Multiple
    /// 0.8 gives 0.8 for item 5, and 0 for item 4 with the flag kept. With no ShopDis activity at
    /// all, the flag turns false.
    /// </summary>
    public static float GetActiveMultiple(int itemID, ActiveNoteType type, ref bool hasActive)
    {
        hasActive = false;
        if (activeList != null && activeList.Count > 0)
        {
            foreach (ActiveNoteItem item in activeList)
            {
                if (item.ID == (int)type)
                {
                    hasActive = true;
                    if (item.isAll)
                    {
                        return item.Multiple;
                    }
                    else
                    {
                        for (int i = 0; i < item.IDs.Count; i++)
                        {
                            if (item.IDs[i] == itemID)
                            {
                                return item.Multiple;
                            }
                        }
                    }
                }
            }
        }
        return 0;
    }
    /// <summary>
    /// A true flag allows a scan for its activity type. A scan that finds no running activity of
    /// that type clears the flag, and GetActiveInfo(OnFinish) sets all the flags again before
    /// fetching.
    /// </summary>
    private static bool HasShopDis = true;
    private static bool HasActiveCopy = true;
    private static bool HasACopyC = true;
    private static bool HasCopyC = true;
    private static bool HasCopyExp = true;
    private static bool HasCopyGold = true;
    private static bool HasDanExchange = true;
    private static bool HasGemSynth = true;
    private static bool HasACopyOpenTime = true;
    private static bool HasInnSilver = true;
    private static bool HasInnGold = true;
    /// <summary>
    /// Uses the same flag pattern as GetActiveMultiple, but covers AECopy1, AECopy2 and FairyPalace
    /// together and returns whether any of them covers itemID.
    /// </summary>
    public static bool GetActiveCopy(int itemID)
    {
        if (HasActiveCopy)
        {
            HasActiveCopy = false;
            if (activeList != null && activeList.Count > 0)
            {
                foreach (ActiveNoteItem item in activeList)
                {
                    if (item.ID == (int)ActiveNoteType.AECopy1 || item.ID == (int)ActiveNoteType.AECopy2 || item.ID == (int)ActiveNoteType.FairyPalace)
                    {
                        HasActiveCopy = true;
                        if (item.isAll)
                        {
                            return true;
                        }
                        else
                        {
                            for (int i = 0; i < item.IDs.Count; i++)
                            {
                                if (item.IDs[i] == itemID)
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
            }
        }
        return false;
    }
    #endregion
    #endregion 
}
public class ServerNoteItem:IJsonSerialize
{
    public int ID;
    public E_ServerNote_Type Type;
    public string Title;
    public string Info;

    public void Deserialize(MiniJsonData jsondata)
    {
        this.ID = (int)jsondata["id"];
        this.Type = (E_ServerNote_Type)(int)jsondata["type"];
        this.Title = jsondata["title"].ToString();
        this.Info = jsondata["content"].ToString();
    }
    
}
public class NotificationFileMessageItem
{
    public string title;
    public string info;
    public long sendTime;//轨道通知送达时间
    private DateTime _newDate;
    public NotificationFileMessageItem(string info, DateTime newDate)
    {
        _newDate = newDate;
        title = "百战三界";
        this.info = info;
        // Ticks are 100 ns units, so dividing by 10000 gives milliseconds since the Unix epoch,
        // with newDate read as local time. Adding UtcNow minus Now shifts that to UTC. For
        // example, at UTC+8 a newDate eight hours after the epoch gives 28,800,000, and the offset
        // of -28,800,000 brings it to 0.
        sendTime = (newDate.Ticks - (new DateTime(1970, 1, 1).Ticks)) / 10000;
        TimeSpan t = DateTime.UtcNow - DateTime.Now;
        sendTime += (long)t.TotalMilliseconds;
    }
    /// <summary>
    /// True only while newDate is still ahead of the local clock.
    /// </summary>
    public bool CanSend
    {
        get
        {
            return _newDate > DateTime.Now;
        }
    }

    public string GetString()
    {
        return title + "@" + info + "@" + sendTime;
    }
}
public class NotificationMessageItem : IJsonSerialize
{
    public string msg;
    public DateTime sendTime;
    public void Deserialize(MiniJsonData jsondata)
    {
        msg = jsondata["content"].ToString();
        sendTime = Global.GetWebDate(jsondata["timeStr"].ToString());
    }
}
#endregion
