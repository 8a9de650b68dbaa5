/*
 * Caches guild war qualifier and playoff data and decides when to fetch it again. GetGuildWarInfo
 * and AddGuildWar pass server responses to ParseData. ParseData records the fetch time, sets the
 * stage from the process value and deserialises whichever round data is present. RefreshStatus
 * raises guildWarRefresh from the current stage and the data's age, and only ParseData lowers it
 * again. GetPlayoffs fetches one playoff round only when the requested group has no cached
 * entries.
 */
using System;
using System.Collections.Generic;

public class GuildWarDataManager
{

    /// <summary>
    /// Raised by RefreshStatus and cleared only by ParseData.
    /// </summary>
    public static bool guildWarRefresh=false;

    public static string PlayOffTime
    {
        get
        {
            return Global.GetInstance().gameConfigData.PlayOffTime;
        }
    }

    private const int CACHE_HOURS = 6;
    public static GuildQualifiers qualifierInfo = null;
    public static GuildPlayoffs playoffsInfo = null;

    //更新公会战的时间
    private static DateTime infoUpDate;



    /// <summary>
    /// True during the qualifier stages, as set by ParseStats. RefreshStatus uses it to choose
    /// which state to check.
    /// </summary>
    public static bool IsQualifier = false;
    


    public static void GetGuildWarInfo(OnFinish onBack)
    {
        // RefreshStatus runs first so that expired data forces a fetch.
        RefreshStatus();
        GetGuildWarInfo(onBack, guildWarRefresh);
    }


    public static void GetGuildWarInfo(OnFinish onBack,bool isNow)
    {
        // Fetches when forced or when nothing has been parsed yet; otherwise the cached objects
        // are reported as current straight away.
        if (isNow || (qualifierInfo == null && playoffsInfo==null))
        {
            NetManager.GetGuildWarInfo(MonoMainScene.mono, delegate(NetReceive receive)
            {
                try
                {
                    if (receive.isComplate)
                    {

                        ParseData(receive);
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

            }
            );
        }
        else
        {
            onBack.Invoke(true);
        }
    }

    public static void AddGuildWar(OnFinish onBack)
    {
        NetManager.AddGuildWar(MonoMainScene.mono,delegate(NetReceive receive)
        {
            if (receive.isComplate)
            {

                // Joining returns the same shape as the info request, so the cache is updated from
                // this response directly.
                ParseData(receive);
                onBack.Invoke(true);
            }
            else
            {
                onBack.Invoke(false);
            }

        });


    }

    public static void GetPlayoffs(PlayoffsType type, bool isA,OnFinish onBack)
    {
        RefreshStatus();
        bool isNow = false;

        // Without an earlier info load there is nothing to attach the round to, so it reports
        // false.
        if (playoffsInfo == null)
        {
            onBack.Invoke(false);
            return;
        }
        List<GuildVSInfo> lista = playoffsInfo.FightListA[(int)type];
        List<GuildVSInfo> listb = playoffsInfo.FightListB[(int)type];
        // The chosen group's list at this round index decides: if it has any entries, the round
        // counts as cached and no request is sent.
        if ((isA && lista != null && lista.Count > 0)
            || (!isA && listb != null && listb.Count > 0))
        {
            isNow = true;
        }
        if (!isNow)
            {
                NetManager.GetPlayoffs(MonoMainScene.mono, type, delegate(NetReceive receive)
                    {
                        try
                        {
                        if (receive.isComplate)
                        {
                            if (playoffsInfo == null)
                            {
                                playoffsInfo = new GuildPlayoffs();
                            }
                            playoffsInfo.RecordDeserialize(type, receive.body);
                            onBack.Invoke(true);
                        }
                        else
                        {
                            onBack.Invoke(false);
                        }

                    }
                    catch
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

    private static void ParseData(NetReceive receive)
    {
        guildWarRefresh = false;
        infoUpDate = DateTime.Now;

        // Both objects are created here, so after any parse RefreshStatus and GetPlayoffs find
        // them non-null.
        if (qualifierInfo == null)
        {
            qualifierInfo = new GuildQualifiers();
        }
        if (playoffsInfo == null)
        {
            playoffsInfo = new GuildPlayoffs();
        }
        int stats = (int)receive.body["process"];


        // The stage is set before the round data is read. Codes outside 1 to 8 leave
        // playoffsInfo.Type as it was.
        ParseStats(stats);

        if (receive.body["qualifiersDto"] != null)
        {

            qualifierInfo.Deserialize(new MiniJsonData(receive.body["qualifiersDto"]));
        }
        if (receive.body["knockoutDto"] != null)
        {
            playoffsInfo.Deserialize(new MiniJsonData(receive.body["knockoutDto"]));
        }
    }

    /// <summary>
    /// Example: process 3 sets R32, 7 and 8 both map to R2, and 1 or 2 only set IsQualifier.
    /// </summary>
    private static void ParseStats(int stats)
    {
        IsQualifier = false;
        //0: 无   1:初赛上半场  2:初赛下半场  3:決賽16強  4:決賽8強  5:決賽4強
        //  6:決賽半決賽  7:決賽比賽  8:培訓邪王争奪戰  9: 無
        switch (stats)
        {
            case 1:
                IsQualifier = true;
                break;
            case 2:
                IsQualifier = true;
                break;
            case 3:
                playoffsInfo.Type=PlayoffsType.R32;
                break;
            case 4:
                playoffsInfo.Type = PlayoffsType.R16;
                break;
            case 5:
                playoffsInfo.Type = PlayoffsType.R8;
                break;
            case 6:
                playoffsInfo.Type = PlayoffsType.R4;
                break;
            case 7:
                playoffsInfo.Type = PlayoffsType.R2;
                break;
            case 8:
                playoffsInfo.Type = PlayoffsType.R2;
                break;
            case 9:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 检查是否需要更新缓存
    /// </summary>
    public static void RefreshStatus()
    {
        // Once raised, the flag stays raised until ParseData, so repeated checks cannot lower it.
        if (guildWarRefresh)
        {
            return;
        }
      
        // Nothing is cached yet; GetGuildWarInfo fetches in that case anyway.
        if (qualifierInfo == null && playoffsInfo==null)
        {
            return;
        }
        //0: 无   1:初赛上半场  2:初赛下半场  3:決賽16強  4:決賽8強  5:決賽4強
        //  6:決賽半決賽  7:決賽比賽  8:培訓邪王争奪戰  9: 無
        if (IsQualifier)
        {
            // Every qualifier state applies the same age test.
            if (qualifierInfo.State == QualifierState.Ready || qualifierInfo.State == QualifierState.None)
            {
                
                guildWarRefresh = CanUnLoad(infoUpDate);
                 
            }
            else if (qualifierInfo.State == QualifierState.End)
            {
                guildWarRefresh = CanUnLoad(infoUpDate);
            }
            else
            {
                guildWarRefresh = CanUnLoad(infoUpDate);
            }
        }
        else
        {
            if (playoffsInfo.State == PlayoffsState.None)
            {
                guildWarRefresh = CanUnLoad(infoUpDate);
            }
            else if (playoffsInfo.State == PlayoffsState.End)
            {
                guildWarRefresh = CanUnLoad(infoUpDate);
            }
            else
            {
                // A playoff in progress is always refetched, however recent the data.
                guildWarRefresh = true;
            }
        }
    }

    public static bool CanUnLoad(DateTime lastdate)
    {
        // Same test as GuildDataManager.CanUnLoad: true once now passes lastdate plus
        // UnLoadTimeGuild seconds.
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
    public static bool CanUnLoadCache(DateTime lastdate)
    {
        // Uses a fixed six-hour window instead of the configured seconds. Example: data from 09:00
        // expires after 15:00.
        lastdate = lastdate.AddHours(CACHE_HOURS);
        if (System.DateTime.Now > lastdate)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
