/*
 * Schedules local phone notifications from server-supplied messages and from game state such as
 * stamina, daily activities, arena settlement and a daily summon. Each Check or Send method either
 * queues a NotificationFileMessageItem or calls PhoneInfo.NotificationMessage directly, depending
 * on issavefile. SaveSendNotification gathers the queued items, joins the sendable ones with ';'
 * and passes the string to the Android activity's saveNotification. ReadySendNotification
 * schedules the same set directly. Both return early when the SysMsg option is off, and the
 * server-dependent checks run only after InitHelper.loadNetFinish.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NotificationMessageMgr
{
    /// <summary>
    /// Null until a server load succeeds; SendServerMsg does nothing while it is null.
    /// </summary>
    public List<NotificationMessageItem> messageList;

    List<NotificationFileMessageItem> notificationFileList = new List<NotificationFileMessageItem>();

    #region 构造函数

    public NotificationMessageMgr() { }

    private static NotificationMessageMgr instance = null;
    public static NotificationMessageMgr GetInstance()
    {
        if (instance == null)
        {
            instance = new NotificationMessageMgr();
        }
        return instance;
    }
    #endregion

    #region 加载

    public void LoadServerNotificationMsg()
    {
        NetManager.GetNotificationMsg(MonoMainScene.mono, receive =>
        {
            if (receive.isComplate)
            {
                // A failed reply keeps the previous list.
                messageList = JsonListBase<NotificationMessageItem>.Deserializes(receive.body.listData);
            }
        });
    }
    #endregion

    #region 通知

    public void CleanNotification()
    {
        PhoneInfo.CleanNotification();
    }

    public void SaveSendNotification()
    {
        // Cleared before the early return, so repeated saves never accumulate old entries.
        notificationFileList.Clear();

        if (!UserConfigMgr.GetInstance().IsOpen(UserConfig_Key.SysMsg))
            return;

        if (InitHelper.loadNetFinish)
        {
            CheckAndSendSpMax(true);
            CheckAndSendDayActive(true);
            CheckAndSendArean(true);

            SendServerMsg(true);
        }
        // The summon message is queued even before the network load finishes.
        SendSummonMsg(true);

        string value = string.Empty;
        // Items with CanSend false are dropped, and ';' goes only between entries, so two sendable
        // items give "a;b".
        foreach (NotificationFileMessageItem item in notificationFileList)
        {
            if (!item.CanSend)
            {
                continue;
            }
            if (value.Length > 0)
            {
                value += ";";
            }
            value += item.GetString();
        }
        // Hands the joined string to the current Unity activity through a Java call, which ties
        // this method to Android.
        using (AndroidJavaClass jcls = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject jobj = jcls.GetStatic<AndroidJavaObject>("currentActivity");
            jobj.Call("saveNotification", value);
        }
    }

    public void ReadySendNotification()
    {
        if (!UserConfigMgr.GetInstance().IsOpen(UserConfig_Key.SysMsg))
            return;

        if (InitHelper.loadNetFinish)
        {
            CheckAndSendSpMax(false);
            CheckAndSendDayActive(false);
            CheckAndSendArean(false);

            SendServerMsg(false);
        }
        SendSummonMsg(false);
    }

    public void SendServerMsg(bool issavefile)
    {
        if (messageList == null)
            return;

        foreach (NotificationMessageItem item in messageList)
        {
            if (issavefile)
                notificationFileList.Add(new NotificationFileMessageItem(item.msg, item.sendTime));
            else
                PhoneInfo.NotificationMessage(item.msg, item.sendTime);
        }

    }

    public void CheckAndSendSpMax(bool issavefile)
    {
        // No notification when stamina is already full.
        if (this.user.IsMaxSp()) return;

        // spLimit is the stamina still missing (maxsp - sp). For example, 100 missing at 5 minutes
        // each gives 500 minutes from now.
        int padding = this.user.spLimit * Global.GetInstance().gameConfigData.RestoreSpTime;
        string msg = "体力值已经回满了，小伙伴们，再不上线就要浪费哦~~";
        if (issavefile)
            notificationFileList.Add(new NotificationFileMessageItem(msg, DateTime.Now.AddMinutes(padding)));
        else
            PhoneInfo.NotificationMessage(msg, DateTime.Now.AddMinutes(padding));

    }
    public void CheckAndSendArean(bool issavefile)
    {
        if (!InfoUIHelper.IsOpenFun(OpenFunType.Arena, false))
        {
            return;
        }
        int y = DateTime.Now.Year;
        int m = DateTime.Now.Month;
        int d = DateTime.Now.Day;
        // Today at 20:55 local time.
        DateTime date = new DateTime(y, m, d, 20, 55, 0);
        String msg = "仙斗场排名就要结算咯，快去进行最后的冲刺吧~";
        if (issavefile)
            notificationFileList.Add(new NotificationFileMessageItem(msg, date));
        else
            PhoneInfo.NotificationMessage(msg, date, true);
    }

    public void CheckAndSendDayActive(bool issavefile)
    {
        foreach (DayActiveItem item in Global.GetInstance().userDayActive.activeList)
        {
            // Claimed activities are skipped; each other activity gets one notice at its StartHour
            // today, for example 12:00 when StartHour is 12.
            if (item.GetState() == DayActiveState.Geted) continue;
            DateTime now = DateTime.Now;
            DateTime date = new DateTime(now.Year, now.Month, now.Day, item.StartHour, 0, 0);
            string msg = item.Name + "时间到了，快去《百战三界》化个斋吧~";
            if (issavefile)
                notificationFileList.Add(new NotificationFileMessageItem(msg, date));
            else
                PhoneInfo.NotificationMessage(msg, date);
        }
        //DayReward
        if (Global.GetInstance().userDayReward.CanReward)
        {
            string msg = "好久没见到你了，签到连续登陆奖励丰富，不要错过哟~~~";
            // Five minutes from now when a daily reward can be claimed.
            if (issavefile)
                notificationFileList.Add(new NotificationFileMessageItem(msg, DateTime.Now.AddMinutes(5)));
            else
                PhoneInfo.NotificationMessage(msg, DateTime.Now.AddMinutes(5));
        }
    }

    /// <summary>
    /// 每天准时给一个召唤的消息
    /// </summary>
    public void SendSummonMsg(bool issavefile)
    {
        DateTime now = DateTime.Now;
        DateTime date = new DateTime(now.Year, now.Month, now.Day, 19, 0, 0);
        // Always tomorrow at 19:00: called at 22:00 on the 3rd, it gives 19:00 on the 4th, and
        // AddDays carries across month ends.
        date = date.AddDays(1);
        string msg = "好久没见到你了，签到连续登陆奖励丰富，不要错过哟~~~";
        if (issavefile)
            notificationFileList.Add(new NotificationFileMessageItem(msg, date));
        else
            PhoneInfo.NotificationMessage(msg, date);
    }

    #endregion

    #region 获取属性
    /// <summary>
    /// Shortcut used by CheckAndSendSpMax for the current user.
    /// </summary>
    User user
    {
        get
        {
            return Global.GetInstance().user;
        }
    }
    #endregion
}
