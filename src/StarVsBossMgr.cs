/*
 * Holds the star-versus-boss event state fetched from the server in static fields: the current
 * boss info and the record of past fights. The past-fight record is refetched only after a
 * configured number of seconds since the last request, as judged by CanUnLoad.
 */
using System;

public class StarVsBossMgr
{
 
    public static StarVsBossInfo bossInfo;
    public static SVBOldInfo oldFightInfo;

    private static DateTime infoUpDate;

    public static void LoadVsInfo(OnFinish onFinish)
    {
        NetManager.GetStarBossInfo(MonoMainScene.mono, (receive) =>
            {
                // A body that prints as "null" leaves the previous bossInfo in place while the
                // completion flag is still reported.
                if (receive.isComplate && receive.body.ToString()!="null")
                {
                    bossInfo = new StarVsBossInfo();
                    bossInfo.Deserialize(receive.body);
                }
                onFinish(receive.isComplate);
            });
    }

    public static void LoadOldFightInfo(OnFinish onFinish)
    {
        if (oldFightInfo != null && !CanUnLoad(infoUpDate))
        {
            onFinish(true);
            return;
        }
        // The time is stamped when the request is sent, so an incomplete request also delays the
        // next refetch of an existing record; with no record yet, every call fetches.
        infoUpDate = DateTime.Now;
        NetManager.GetStarBossRecords(MonoMainScene.mono, (receive) =>
        {
            if (receive.isComplate)
            {
                oldFightInfo = new SVBOldInfo();
                oldFightInfo.Deserialize(receive.body);
            }
            onFinish(receive.isComplate);
        });
    }

    public static bool CanUnLoad(DateTime lastdate)
    {
        // Example: with UnLoadTimeGuild at 60, a record requested at time T counts as stale once
        // more than T plus 60 seconds has passed.
        lastdate = lastdate.AddSeconds(Global.GetInstance().gameConfigData.UnLoadTimeGuild);
        return DateTime.Now > lastdate;
    }
}
