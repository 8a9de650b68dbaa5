/*
 * Client-side cache for guild data fetched through NetManager: paged guild lists, the current
 * guild, worship and boss counters, member and applicant lists, and the guild shop. Each request
 * method takes an OnFinish callback. It writes results into static fields or into the object
 * passed in, then invokes the callback with the outcome, so callers should read fields such as
 * guildPage, fansList or guildShopItem after a true callback. List caches are checked with
 * isUnLoad, which compares a stored time against Global's UnLoadTimeGuild setting.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GuildDataManager
{
    /// <summary>
    /// Cache for the unfiltered paged list. It holds at most four pages and never expires by time.
    /// </summary>
    public static List<GuildPage> guildPageList = new List<GuildPage>();

    /// <summary>
    /// Cache for the name-filtered list. It is valid only for guildListName, and only until
    /// guildDate plus UnLoadTimeGuild seconds.
    /// </summary>
    public static List<GuildPage> guildList = new List<GuildPage>();

    private static DateTime lastdate;
    
    /// <summary>
    /// Stored as a future time (now plus 30 or 60 minutes), unlike fansDate, which stores the fetch
    /// time itself.
    /// </summary>
    private static DateTime guildDate;

    private static string guildListName;

    /// <summary>
    /// Set when a fetched page contains the user's guildID; otherwise it keeps the value from an
    /// earlier fetch.
    /// </summary>
    public static GuildBase meGuide;

    /// <summary>
    /// Result of the latest GetGuildList call. It is cleared to null at the start of each call, so
    /// it stays null after a failure or an empty result.
    /// </summary>
    public static GuildPage guildPage;

    #region 会员
    public static GuildMember StarMember;
    private static DateTime fansDate;
    private static DateTime fansApplyDate;

    public static List<GuildMember> fansList = new List<GuildMember>();

    public static List<GuildMember> fansApplyList = new List<GuildMember>();
    #endregion

    #region 公会商店
    public static GuildShopItem guildShopItem;
    public static List<BagItem> bagItems;
    #endregion




    /// <summary>
    /// A cached page is reused only when the cache is fresh and the search name matches. A fresh
    /// cache that lacks the page falls through to a request, and the new page is appended. Example
    /// with UnLoadTimeGuild at 300: a non-empty name sets guildDate one hour ahead, so its pages
    /// are reused for 65 minutes; an empty name gives 35 minutes.
    /// </summary>
    public static void GetGuildList(UnityEngine.MonoBehaviour mono, string name, int page, OnFinish onBack)
    {
        guildPage = null;
        if (guildList != null && guildList.Count > 0)
        {
            if (isUnLoad(guildList, guildDate) && guildListName == name)
            {
                foreach (GuildPage gp in guildList)
                {
                    if (gp.page == page)
                    {
                        guildPage = gp;
                        onBack.Invoke(true);
                        return;
                    }
                }
            }
            else
            {
                guildList = new List<GuildPage>();
            }
        }
        else
        {
            guildList = new List<GuildPage>();
        }

        NetManager.GetGuildList(mono, name, page, delegate(NetReceive receive)
        {
            if (receive.isComplate)
            {
                List<GuildBase> _glst = JsonListBase<GuildBase>.Deserializes(receive.body["list"] as List<object>);
                // An empty or missing list still reports true, with guildPage left null.
                if (_glst == null || _glst.Count == 0)
                {
                    onBack.Invoke(true);
                    return;
                }
                foreach (GuildBase gb in _glst)
                {
                    if (gb.ID == Global.GetInstance().user.guildID)
                    {
                        meGuide = gb;
                        break;
                    }
                }
                guildPage = new GuildPage(_glst, page, (int)receive.body["totalPageNum"]);
                if (guildList == null)
                {
                    guildList = new List<GuildPage>();
                }
                guildList.Add(guildPage);
                guildListName = name;
                if (!string.IsNullOrEmpty(name))
                {
                    // Each fetch moves guildDate forward, so earlier cached pages of the same
                    // search also live longer.
                    guildDate = DateTime.Now.AddHours(1);
                }else
                {
                    guildDate = DateTime.Now.AddMinutes(30);
                }

                onBack.Invoke(true);
            }
            else
            {
                onBack.Invoke(false);
            }
        }
        );
    }

    /// <summary>
    /// Unlike the named search, this cache never expires by time, and an empty result reports false
    /// rather than true.
    /// </summary>
    public static void GetGuildList(UnityEngine.MonoBehaviour mono, int page, OnFinish onBack)
    {
        guildPage = null;
        if (guildPageList != null && guildPageList.Count >0)
        {
            foreach (GuildPage gp in guildPageList)
            {
                if (gp.page == page)
                {
                    guildPage = gp;
                    break;
                }
            }
        }
        if (guildPage == null || guildPage.guildList == null)
        {
            NetManager.GetGuildList(mono, page, delegate(NetReceive receive)
            {
                if (receive.isComplate)
                {
                    List<GuildBase> _glst = JsonListBase<GuildBase>.Deserializes(receive.body["list"] as List<object>);
                    if (_glst == null || _glst.Count == 0)
                    {
                        onBack.Invoke(false);
                        return;
                    }
                    foreach (GuildBase gb in _glst)
                    {
                        if (gb.ID == Global.GetInstance().user.guildID)
                        {
                            meGuide = gb;
                            break;
                        }
                    }
                    guildPage = new GuildPage(_glst, page, (int)receive.body["totalPageNum"]);
                    guildPageList.Add(guildPage);
                    // Keeps at most four pages. Adding a fifth drops the earliest inserted page,
                    // not the least recently read one.
                    if (guildPageList != null && guildPageList.Count > 4)
                    {
                        guildPageList.RemoveAt(0);
                    }
                    onBack.Invoke(true);
                }
                else
                {
                    onBack.Invoke(false);
                }
            }
            );
        }else
        {
            onBack.Invoke(true);
        }
    }

    public static void CreateGuild(UnityEngine.MonoBehaviour mono, Guild guild, OnFinish onBack)
    {
        NetManager.CreateGuild(mono, delegate(NetReceive receive)
        {
            if (receive.isComplate)
            {
                guild.Deserialize(receive.body);
                onBack.Invoke(true);
            }
            else
            {
                onBack.Invoke(false);
            }
        }
        );
    }

    public static void LoadGuild(UnityEngine.MonoBehaviour mono, Guild guild, OnFinish onBack)
    {
        // The guild is cleared before the request, so on any failure the caller's object is left
        // empty.
        guild.Clear();
        NetManager.GetMeGuildInfo(mono, delegate(NetReceive receive)
        {
            if (receive.isComplate)
            {
                // A string body carries no guild object, so it is reported as false without
                // deserialising.
                if (receive.body.IsString)
                {
                    onBack.Invoke(false);
                }else
                {
                    guild.Deserialize(receive.body);
                    onBack.Invoke(true);
                }
            }
            else
            {
                onBack.Invoke(false);
            }
        }
        );
    }

    #region 公会膜拜

    public static void GuildWorship(UnityEngine.MonoBehaviour mono, int ID, OnFinish onBack)
    {

        NetManager.GuildWorship(mono, ID, delegate(NetReceive receive)
        {
            if (receive.isComplate)
            {
                // The response's string data is parsed as the new worship count and stored on the
                // user's guild record.
                int count = int.Parse(receive.body.strData);
                Global.GetInstance().userGuild.WorshipCount = count;
                onBack.Invoke(true);
            }
            else
            {
                onBack.Invoke(false);
            }
        }
        );
    }

    public static void GetGuildWorship(UnityEngine.MonoBehaviour mono, bool isGet, OnFinish onBack)
    {
        NetManager.GetGuildWorship(mono, isGet, delegate(NetReceive receive)
        {
            if (receive.isComplate)
            {
                // Both counters come from named fields of the response and overwrite the values on
                // the user's guild record.
                Global.GetInstance().userGuild.BeWsSilver = (int)receive.body["silver"];
                Global.GetInstance().userGuild.BeWsCount = (int)receive.body["worshipBeCount"];
                onBack.Invoke(true);
            }
            else
            {
                onBack.Invoke(false);
            }
        }
        );
    }
    #endregion


    #region 公会副本

    public static void ResetBossCount(UnityEngine.MonoBehaviour mono, int id,OnFinish onBack)
    {
        // Older guild info uses the request overload without an id, so id is ignored in that
        // branch. Both branches store the returned string, parsed as an int, as the used boss
        // count.
        if (Global.GetInstance().userGuild.isOldInfo)
        {

            NetManager.ResetGuildBossCount(mono, delegate(NetReceive receive)
            {
                if (receive.isComplate)
                {
                    Global.GetInstance().userGuild.UseBossCount = int.Parse(receive.body.strData);
                    onBack.Invoke(true);
                }
                else
                {
                    onBack.Invoke(false);
                }
            }
            );
        }
        else
        {
            NetManager.ResetGuildBossCount(mono,id, delegate(NetReceive receive)
            {
                if (receive.isComplate)
                {
                    Global.GetInstance().userGuild.UseBossCount = int.Parse(receive.body.strData);
                    onBack.Invoke(true);
                }
                else
                {
                    onBack.Invoke(false);
                }
            }
            );
        }
    }

    #endregion

    #region 粉丝

    /// <summary>
    /// Linear search of the cached member list by playerid. Returns null when absent or when the
    /// list has not been loaded yet.
    /// </summary>
    public static GuildMember GetFansByID(int id)
    {
        foreach (GuildMember gm in fansList)
        {
            if (gm.playerid == id)
            {
                return gm;
            }
        }
        return null;
    }

    public static void GetGuildMemberList(UnityEngine.MonoBehaviour mono, bool isApply, OnFinish onBack)
    {
        // The cache is used only if the chosen list is non-empty and was fetched less than
        // UnLoadTimeGuild seconds ago, so an empty list is always requested again. Any exception
        // while handling the response is logged and reported as false.
        if (isUnLoad(isApply ? fansApplyList : (IList)fansList, isApply ? fansApplyDate : fansDate))
        {
            onBack.Invoke(true);
        }else
        {
            NetManager.GetMemberList(mono, isApply, delegate(NetReceive receive)
            {
                try
                {
                    if (receive.isComplate)
                    {
                        List<GuildMember> _glst = JsonListBase<GuildMember>.Deserializes(receive.body.listData);
                        if (isApply)
                        {
                            fansApplyDate = DateTime.Now;
                            fansApplyList = new List<GuildMember>();
                            fansApplyList = _glst;
                        }else
                        {
                            fansDate = DateTime.Now;
                            fansList = new List<GuildMember>();
                            // The member list is sorted before assignment, so fansList is never
                            // observed unsorted. Applicant lists keep server order.
                            _glst.Sort(SortFans);
                            fansList = _glst;
                        }
                        onBack.Invoke(true);
                    }
                    else
                    {
                        onBack.Invoke(false);
                    }
                }
                catch (Exception ex)
                {
                    UnityEngine.Debug.LogError(ex.Message
                        + "; Data:" + ex.Data
                        + ";Source: " + ex.Source
                        + ";Source:" + ex.StackTrace
                        + ";InnerException:" + ex.InnerException);
                    onBack.Invoke(false);
                }
            });
        }
    }

    /// <summary>
    /// Re-sorts the cached members in place with the same ordering used at load time.
    /// </summary>
    public static void SortFanList()
    {
        fansList.Sort(SortFans);
    }

    /// <summary>
    /// Orders by higher guildJob, then online before offline, then for two offline members the more
    /// recent lastLoginTime, then higher lv, higher viplv and finally higher PlayerID. Two online
    /// members skip the login comparison. Example: equal job, both offline, logins at 100 and 200
    /// put the 200 one first.
    /// </summary>
    private static int SortFans(GuildMember fan1, GuildMember fan2)
    {
        if (fan1.guildJob > fan2.guildJob)
        {
            return -1;
        }
        if (fan1.guildJob < fan2.guildJob)
        {
            return 1;
        }

        if (fan1.online == true && fan2.online == false)
        {
            return -1;
        }
        if (fan1.online == false && fan2.online == true)
        {
            return 1;
        }
        if (fan1.online == false && fan2.online == false)
        {
            if (fan1.lastLoginTime > fan2.lastLoginTime)
            {
                return -1;
            }
            if (fan1.lastLoginTime < fan2.lastLoginTime)
            {
                return 1;
            }
        }
        if (fan1.lv > fan2.lv)
        {
            return -1;
        }
        if (fan1.lv < fan2.lv)
        {
            return 1;
        }
        if (fan1.viplv > fan2.viplv)
        {
            return -1;
        }
        if (fan1.viplv < fan2.viplv)
        {
            return 1;
        }

        //按PlayerId排序
        if (fan1.PlayerID > fan2.PlayerID)
        {
            return -1;
        }
        if (fan1.PlayerID < fan2.PlayerID)
        {
            return 1;
        }
        return 0;
    }
    #endregion

    #region 00公共

    private static bool isUnLoad(IList list, DateTime lastData)
    {
	    // True means the cached list can still be used: it is non-empty and its expiry has not
	    // passed.
	    return list!=null && list.Count > 0 && !CanUnLoad(lastData);
    }

    public static bool CanUnLoad(DateTime lastdate)
    {
        // Adds UnLoadTimeGuild seconds to the given time and returns true once now is later. The
        // parameter is a copy, so the caller's field is unchanged. Example: fetched at 10:00:00
        // with 600 seconds, the data is reused until 10:10:00 and refetched after.
        lastdate = lastdate.AddSeconds(Global.GetInstance().gameConfigData.UnLoadTimeGuild);
        if (System.DateTime.Now > lastdate)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    #endregion


    public static void GetGoodsList(UnityEngine.MonoBehaviour mono, OnFinish onFinish)
    {
        NetManager.GetGuildShopList(mono, delegate(NetReceive receive)
        {
            if (receive.isComplate)
            {
                // Every shop response replaces guildShopItem with a fresh object rather than
                // merging into the old one.
                guildShopItem = new GuildShopItem();
                guildShopItem.Deserialize(receive.body);
                onFinish.Invoke(true);
            }
            else
            {
                onFinish.Invoke(false);
            }
        }
        );
    }

    public static void RefreshGoodsList(UnityEngine.MonoBehaviour mono, OnFinish onFinish)
    {
        NetManager.RefreshGuildShopList(mono, delegate(NetReceive receive)
        {
            if (receive.isComplate)
            {
                guildShopItem = new GuildShopItem();
                guildShopItem.Deserialize(receive.body);
                onFinish.Invoke(true);
            }
            else
            {
                onFinish.Invoke(false);
            }
        }
        );
    }

    public static void BuyGoods(UnityEngine.MonoBehaviour mono, int id, OnFinish onFinish)
    {
        NetManager.BuyGuildShopGoods(mono, id, delegate(NetReceive receive)
        {
            if (receive.isComplate)
            {
                guildShopItem = new GuildShopItem();
                guildShopItem.Deserialize(receive.body);
                // A purchase also replaces bagItems with the response's bagList.
                bagItems = new List<BagItem>();
                List<object> list = receive.body["bagList"] as List<object>;
                bagItems = JsonListBase<BagItem>.Deserializes(list);
                onFinish.Invoke(true);
            }
            else
            {
                onFinish.Invoke(false);
            }
        }
        );
    }
}
