/*
 * Holds one row of the task table and resolves its links on first read. The previous and next
 * tasks come from TaskMgr, and the giver, target and finisher NPCs from the world info data; each
 * is kept once found. A PrivID or NextID of 0 means no linked task. Other members work out the
 * main-task flag, the required count in FinishRequest, and which dialog taskLink opens.
 */
using System;
using System.Collections.Generic;


/// <summary>
/// 
/// 任务类
/// 
/// </summary>
[Serializable]
public class TaskItem
{
    //ID
    public int ID;
    //线
    public int Line;
    //名称
    public string Name;
    //描述
    public string Intro;
    //type listtype
    public int PickType;
    //奖励类型
    public int TypeReward;
    //新手任务描述侧面自动追踪
    public int AutoTrace;
    //任务类型
    public int Type;
    //前置任务
    public int PrivID;
    //提交后触发的任务
    public int NextID;
    //达成条件
    public string FinishRequest;
    //奖励表
    public string Reward;
    //是否有限制时间（以秒计时）
    public int LimitTime;
    //接任务NPC
    public int GetTaskNpc;
    //与NPC的对话
    public int GetTaskTalk;
    //目标NPC
    public int TarghtTaskNpc;
    //与目标NPC的对话
    public int TarghtTaskTalk;
    //完成NPC
    public int FinishTaskNpc;
    //与完成NPC的对话
    public int FinishTaskTalk;
    //任务内容类型
    public int ContentType;
    //任务MOBID600~699
    public int TaskArmy;
    //超链接
    public string taskLink;

    //---------------------------
    //前置任务内存
    private TaskItem _privTask;
    //下个任务内存
    private TaskItem _nextTask;

    //接任务NPC数据
    private NPCItem _getTaskNpc;
    //目标NPC数据
    private NPCItem _targhtTaskNpc;
    //完成NPC数据
    private NPCItem _finishTaskNpc;

    //任务侧条关键字
    private static Dictionary<string, int> act;

    public TaskItem()
    { 
    }
    /// <summary>
    /// 是不是主任务
    /// </summary>
    public bool IsMainTask
    {
        get
        {
            // Type 1 marks a main task; every other value is not main.
            return Type == 1;
        }
    }
    /// <summary>
    /// 下个任务
    /// </summary>
    public TaskItem NextTask
    {
        get
        {
            if (NextID == 0)
                return null;
            // Kept only when the lookup found a task; a null result is looked up again on the next
            // read, as in PrivTask.
            if (_nextTask != null)
                return _nextTask;
            _nextTask = TaskMgr.GetInstance().GetTask(NextID);
            return _nextTask;
        }
    }
    /// <summary>
    /// FinishRequest FinishRequestCount
    /// </summary>
    public string FinishRequestCount
    {
        get
        {
            // The count is the text after the last colon, so "2:1001:10" gives "10", and with no
            // colon it is "0". FinishRequest must not be null.
            int pos = FinishRequest.LastIndexOf(':');
            if (pos < 0)
                return "0";
            return FinishRequest.Remove(0, pos + 1);
        }
    }
    /// <summary>
    /// 前置任务
    /// </summary>
    public TaskItem PrivTask
    {
        get
        {
            if (PrivID == 0)
                return null;
            if (_privTask != null)
                return _privTask;
            _privTask = TaskMgr.GetInstance().GetTask(PrivID);
            return _privTask;
        }
    }
    /// <summary>
    /// 是不是最后一个任务
    /// </summary>
    public bool IsLaskTask
    {
        get
        {
            // True both when NextID is 0 and when TaskMgr finds no task for it.
            return NextTask == null;
        }
    }
    /// <summary>
    /// 任务NPCItem
    /// </summary>
    public NPCItem GetTaskNpcItem
    {
        get
        {
            // FindNpc runs again on each read while it returns null, as for the other two NPC
            // properties.
            if (_getTaskNpc == null)
                _getTaskNpc = Global.GetInstance().worldInfoData.FindNpc(GetTaskNpc);
            return _getTaskNpc;
        }
    }
    /// <summary>
    /// 目标NPCItem
    /// </summary>
    public NPCItem TarghtTaskNpcItem
    {
        get
        {
            if (_targhtTaskNpc == null)
                _targhtTaskNpc = Global.GetInstance().worldInfoData.FindNpc(TarghtTaskNpc);
            return _targhtTaskNpc;
        }
    }
    /// <summary>
    /// 完成NPCItem
    /// </summary>
    public NPCItem FinishTaskNpcItem
    {
        get
        {
            if (_finishTaskNpc == null)
                _finishTaskNpc = Global.GetInstance().worldInfoData.FindNpc(FinishTaskNpc);
            return _finishTaskNpc;
        }
    }
    /// <summary>
    /// 能不能跳转
    /// </summary>
    public bool hasTaskLink
    {
        get
        {
            // Null and empty both mean no link.
            return !string.IsNullOrEmpty(taskLink);
        }
    }

    public NeedOpenDlg taskLinkDlg
    {
        get
        {
            // Matches the exact link text from the table. Two different texts both lead to
            // GuildMap, and any unmatched or null text gives None.
            switch(taskLink)
            {
                case "打开铁匠铺界面":
                    return NeedOpenDlg.EquipUI;
                case "打开炼魂阁界面":
                    return NeedOpenDlg.ResetAptitudeUI;
                case "打开副本界面精英副本分页":
                    return NeedOpenDlg.NCopyUI;
                case "打开仙斗场界面":
                    return NeedOpenDlg.Arena;
                case "打开商城界面祈福分页":
                    return NeedOpenDlg.PrayUI;
                case "打开商城界面商城分页":
                    return NeedOpenDlg.GoldShop;
                case "打开副本界面活动副本分页":
                    return NeedOpenDlg.ACopyUI;
                case "前往剑冢副本":
                    return NeedOpenDlg.ACopy1;
                case "前往九幽深渊副本":
                    return NeedOpenDlg.ACopy2;
                case "前往灵玉山庄副本":
                    return NeedOpenDlg.ACopy3;
                case "打开好友界面":
                    return NeedOpenDlg.FriendUI;
                case "进入明星地图":
                    return NeedOpenDlg.GuildMap;
                case "打开通天塔界面":
                    return NeedOpenDlg.Babel;
                case "打开明星界面":
                    return NeedOpenDlg.GuildUI;
                case "打开角色信息界面":
                    return NeedOpenDlg.UserInfoUI;
                case "进入明星赛界面":
                    return NeedOpenDlg.GuildMap;
                case "打开邀请好友界面":
                    return NeedOpenDlg.ShareUI;
                case "打开客栈界面":
                    return NeedOpenDlg.InnUI;
                default:
                    return NeedOpenDlg.None;
            }
        }
    }

}
