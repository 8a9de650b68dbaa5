/*
 * Wraps the arena server calls and keeps their results in shared static state. Each request method
 * builds a NetSender, posts to an "arena!" or "shop!" path under server_user_game with the current
 * session id, and in the callback either fills shared objects and reports true, or reports false.
 * The info calls write into the static arenaInfo, which they create on first use. GetTopList,
 * GetRewardInfo and BuyCount write into objects the caller passes in. Ranked card lists are
 * ordered by SortCard; fight records are kept in ArenaFightRecords.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 竞技场网络数据管理
/// </summary>
public class ArenaNetManager : NetManager
{
    /// <summary>
    /// Shared arena state, created lazily by GetArenaInfo, GetFArenaInfo or GetMyRank and
    /// overwritten in place by later successful replies.
    /// </summary>
    public static  ArenaInfo arenaInfo;
    /// <summary>
    /// Set from the plain-text body of getMyRanking; it keeps its last value when a call fails.
    /// </summary>
    public static int MyRank;
    public static bool ArenaRankRefresh = true;

    public static bool ArenaRefreshF = false;
    /// <summary>
    /// Sets both refresh flags to true at once, so any code reading either flag sees a pending
    /// refresh.
    /// </summary>
    public static void FailRefersh()
    {
        ArenaRankRefresh = true;
        ArenaRefreshF = true;
    }
    public static void GetArenaInfo(MonoBehaviour mono, OnFinish onBack)
    {
        // The instance must exist before the reply arrives, because the callback deserializes into
        // it rather than replacing it.
        if (arenaInfo == null)
        {
            arenaInfo = new ArenaInfo();
        }
        NetSender send = new NetSender();
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/arena!getInfo", send, false, Global.GetInstance().useracc.sessionId,
                       (receive) =>
                       {
                           if (receive.isComplate)
                           {
                               // The reply body carries three keys: "arenaMy" for the player's own
                               // arena data, "reward" as a list, and "list" for the opponent
                               // cards.
                               MiniJsonData jsonData = new MiniJsonData(receive.body["arenaMy"]);
                               arenaInfo.Deserialize(jsonData);
                               arenaInfo.DesReward(receive.body["reward"] as List<object>);

                               // The opponent list is replaced, not merged, and is then sorted so
                               // the lowest Ranking value comes first.
                               arenaInfo.ArenaCards
                                        = JsonListBase<ArenaCard>.Deserializes(receive.body["list"] as List<object>);
                               arenaInfo.ArenaCards.Sort(SortCard);
                               onBack(true);
                           }
                           else
                           {
                               onBack(false);
                           }
                       });
    }

    /// <summary>
    /// Same as GetArenaInfo, but it uses the endpoint without the card list. ArenaCards is left as
    /// it was from the last full fetch.
    /// </summary>
    public static void GetFArenaInfo(MonoBehaviour mono, OnFinish onBack)
    {
        if (arenaInfo == null)
        {
            arenaInfo = new ArenaInfo();
        }
        NetSender send = new NetSender();
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/arena!getInfoNoList", send, false, Global.GetInstance().useracc.sessionId,
                       (receive) =>
                       {
                           if (receive.isComplate)
                           {
                               MiniJsonData jsonData = new MiniJsonData(receive.body["arenaMy"]);
                               arenaInfo.Deserialize(jsonData);
                               arenaInfo.DesReward(receive.body["reward"] as List<object>);
                               onBack(true);
                           }
                           else
                           {
                               onBack(false);
                           }
                       });
    }

    public static void GetMyRank(MonoBehaviour mono, OnFinish onBack)
    {
        if (arenaInfo == null)
        {
            arenaInfo = new ArenaInfo();
        }
        NetSender send = new NetSender();
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/arena!getMyRanking", send, false, Global.GetInstance().useracc.sessionId,
                       (receive) =>
                       {
                           if (receive.isComplate)
                           {
                               // strData must be plain decimal integer text, because int.Parse
                               // throws on anything else.
                               MyRank = int.Parse(receive.body.strData);
                               onBack(true);
                           }
                           else
                           {
                               onBack(false);
                           }
                       });
    }

    /// <summary>
    /// The arenaInfo parameter hides the static field, so the top list goes into the object the
    /// caller passes, which may or may not be the shared one.
    /// </summary>
    public static void GetTopList(MonoBehaviour mono, ArenaInfo arenaInfo, OnFinish onBack)
    {
        NetSender send = new NetSender();
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/arena!getList20", send, false, Global.GetInstance().useracc.sessionId,
                       (receive) =>
                       {
                           if (receive.isComplate)
                           {
                               // The reply is a bare list (listData) rather than a keyed body.
                               arenaInfo.TopArenaCards
                                        = JsonListBase<ArenaCard>.Deserializes(receive.body.listData);
                               arenaInfo.TopArenaCards.Sort(SortCard);
                               onBack(true);
                           }
                           else
                           {
                               onBack(false);
                           }
                       });
    }
    /// <summary>
    /// Orders ArenaCard by Ranking ascending, so rankings 3, 1, 2 sort to 1, 2, 3. Equal rankings
    /// compare as 0, and List.Sort does not keep their order stable.
    /// </summary>
    private static int SortCard(ArenaCard rc1, ArenaCard rc2)
    {
        if (rc1.Ranking > rc2.Ranking)
        {
            return 1;
        }
        else if (rc1.Ranking < rc2.Ranking)
        {
            return -1;
        }
        else
        {
            return 0;

        }
    }
    /// <summary>
    /// 竞技场奖励
    /// </summary>
    /// <param name="mono"></param>
    /// <param name="onBack"></param>
    public static void GetRewardInfo(MonoBehaviour mono, List<ArenaReward> arenaRewards, OnFinish onBack)
    {
        NetSender send = new NetSender();

        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/arena!getRewardInfo", send, false, Global.GetInstance().useracc.sessionId,
                       (receive) =>
                       {
                           if (receive.isComplate)
                           {

                               // Entries are appended, so a caller that reuses the same list
                               // across calls will collect duplicates unless it clears the list
                               // first.
                               arenaRewards.AddRange(JsonListBase<ArenaReward>.Deserializes(receive.body.listData));

                               onBack(true);
                           }
                           else
                           {
                               onBack(false);
                           }
                       });
    }
    public static void GetReward(MonoBehaviour mono, OnBackData onBack)
    {
        NetSender send = new NetSender();

        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/arena!getReward", send, false, Global.GetInstance().useracc.sessionId,
                       (receive) =>
                       {
                           if (receive.isComplate)
                           {
                               // The server value is multiplied by 10000 because a TimeSpan tick
                               // is 100 ns, which makes the value milliseconds. For example "5000"
                               // becomes 50,000,000 ticks, which is 5 seconds. On failure the
                               // callback receives null instead.
                               onBack(new TimeSpan(long.Parse(receive.body.strData) * 10000));
                           }
                           else
                           {
                               onBack(null);
                           }
                       });
    }

    /// <summary>
    /// 竞技场 场景战况
    /// </summary>
    /// <param name="mono"></param>
    /// <param name="onBack"></param>
    public static void GetArenaFightRecord(MonoBehaviour mono, OnFinish onBack)
    {
        // No NetSender is sent here, unlike the other calls: the request carries only the path and
        // the session id.
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/arena!getFightRecordList", null, false, Global.GetInstance().useracc.sessionId,
                       (receive) =>
                       {
                           if (receive.isComplate)
                           {
                               // The static list is replaced on each success and then reversed, so
                               // the reply's last record comes first.
                               ArenaFightRecords = JsonListBase<ArenaFightRecord>.Deserializes(receive.body.listData);

                               ArenaFightRecords.Reverse();
                               onBack(true);
                           }
                           else
                           {
                               onBack(false);
                           }
                       });
    }

    /// <summary>
    /// Comparison that puts the record with the higher ID first: when rc1.ID is smaller it returns
    /// 1, which places rc1 after rc2.
    /// </summary>
    public static int SortFR(ArenaFightRecord rc1, ArenaFightRecord rc2)
    {
        if (rc1.ID < rc2.ID)
            return 1;
        return -1;
    }
    /// <summary>
    /// Shared fight-record list, filled by GetArenaFightRecord. It starts empty, not null, so it
    /// can be read before the first fetch.
    /// </summary>
    public static List<ArenaFightRecord> ArenaFightRecords = new List<ArenaFightRecord>();
    /// <summary>
    /// 竞技场 战况
    /// </summary>
    /// <param name="mono"></param>
    /// <param name="id"></param>
    public static void FightRecord(MonoBehaviour mono, int id, callback fun)
    {
        NetSender send = new NetSender();

        send.AddMessage("id", id);

        // The raw callback is passed straight through, so the caller must check isComplate and
        // parse the record itself.
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/arena!getFightRecord", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// Returns the first reward whose RanMin..RanMax range contains Level, with both ends
    /// inclusive. For example, Level 10 matches a range of 1..10. If no range matches, it returns a
    /// new, empty ArenaReward instead of null.
    /// </summary>
    public static ArenaReward GetRewardInfoByLevel(List<ArenaReward> arenaRewards, int Level)
    {
        foreach (ArenaReward arena in arenaRewards)
        {
            if (Level >= arena.RanMin && Level <= arena.RanMax)
            {
                return arena;
            }
        }
        return new ArenaReward();
    }

    /// <summary>
    /// 购买战斗次数
    /// </summary>
    /// <param name="mono"></param>
    /// <param name="arenaInfo"></param>
    /// <param name="isBuyAll"></param>
    /// <param name="onBack"></param>
    public static void BuyCount(MonoBehaviour mono, ArenaInfo arenaInfo, bool isBuyAll, OnFinish onBack)
    {
        NetSender send = new NetSender();
        // buyState is 2 when buying all and 1 otherwise.
        send.AddMessage("buyState", isBuyAll ? 2 : 1);
        NetManager.CallServer(mono,
                       NetManager.server_user_game + "/arena!buyCount", send, false, Global.GetInstance().useracc.sessionId,
                           (receive) =>
                           {
                               if (receive.isComplate)
                               {
                                   // Both counters are overwritten from the reply and cast
                                   // straight to int, so the reply must carry both keys as integer
                                   // values.
                                   arenaInfo.FreeCount = (int)receive.body["freeCount"];
                                   arenaInfo.BuyCount = (int)receive.body["buyCount"];
                                   onBack(true);
                               }
                               else
                               {
                                   onBack(false);
                               }
                           });
    }
    /// <summary>
    /// 兑换
    /// </summary>
    /// <param name="mono"></param>
    /// <param name="id"></param>
    public static void ConverEquip(MonoBehaviour mono, int id, int count, OnFinish onBack)
    {
        NetSender send = new NetSender();
        send.AddMessage("id", id);
        send.AddMessage("count", count);
        // Uses the shop "buy" path rather than an arena path, sending the item id and quantity.
        // Nothing local is updated on success.
        NetManager.CallServer(mono,
                       NetManager.server_user_game + "/shop!buy", send, false, Global.GetInstance().useracc.sessionId,
                           (receive) =>
                           {
                               if (receive.isComplate)
                               {

                                   onBack(true);
                               }
                               else
                               {
                                   onBack(false);
                               }
                           });
    }

    /// <summary>
    /// 清除冷却时间
    /// </summary>
    /// <param name="mono"></param>
    /// <param name="onBack"></param>
    public static void ClearCD(MonoBehaviour mono, OnFinish onBack)
    {
        NetSender send = new NetSender();

        // Only success or failure is reported back; local arena state is not changed, so callers
        // have to refetch to see the new cooldown.
        NetManager.CallServer(mono,
                       NetManager.server_user_game + "/arena!clearCd", send, false, Global.GetInstance().useracc.sessionId,
                           (receive) =>
                           {
                               if (receive.isComplate)
                               {

                                   onBack(true);
                               }
                               else
                               {
                                   onBack(false);
                               }
                           });
    }
    /// <summary>
    /// Created eagerly, so LoadArenaShopInfo can delegate without a null check.
    /// </summary>
    public static ArenaShopInfo arenaShopInfo = new ArenaShopInfo();
    public static void LoadArenaShopInfo(MonoBehaviour mono, OnFinish onFinish)
    {
        arenaShopInfo.LoadInfo(mono, onFinish);
    }

      
}
