/*
 * Tracks one of the player's tasks as sent by the server and links it to its static TaskItem row,
 * found by TaskID in the global task data. State drives what is worked out here: the NPC to visit,
 * that NPC's map and the coloured status label. CanGet points to the NPC who gives the task, Now
 * to the target NPC and CanFinish to the NPC who completes it. The IDayActive members expose the
 * same data to a daily-activity list.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 
/// 个人任务
/// 
/// 开启：
/// 系统自动开启
/// 
/// 规则：
/// 与个人等级挂接
/// </summary>
public class TaskInfo : IDayActive, IJsonSerialize
{
    //个人任务这表ID
    public int ID;
    //个人任务BOSS状态
    public TaskState State;
    //个人任务种类
    //任务类型1是主线，2是日常
    public int Type;
    //个人任务ID
    public int TaskID;
    //个人任务数量（主线计数，日常存次数）
    public string TaskNum;
    //individual_tasks.xml
    public TaskItem TaskData;

    public TaskInfo()
    { 
    }

    /// <summary>
    /// Builds a task without server data, so Type and TaskNum keep their defaults. Init runs last
    /// because it needs TaskID.
    /// </summary>
    public TaskInfo(int id, int taskid, TaskState state)
    {
        ID = id;
        TaskID = taskid;
        State = state;
        Init();
    }

    /// <summary>
    /// TaskData becomes whatever GetTask returns for TaskID. The null checks in the NPC and label
    /// methods below cover a row that was not found.
    /// </summary>
    private void Init()
    {
        TaskData = Global.GetInstance().taskInfo.GetTask(TaskID);
    }

    /// <summary>
    /// 个人任务解析
    /// </summary>
    /// <param name="jsondata"></param>
    /// <returns></returns>
    public void Deserialize(MiniJsonData jsondata)
    {
        try
        {
            // taskId is this instance's ID, while staticId picks the static row that Init loads.
            ID = (int)jsondata["taskId"];
            State = (TaskState)(int)jsondata["taskState"];
            Type = (int)jsondata["taskType"];
            TaskID = (int)jsondata["staticId"];
            TaskNum = jsondata["taskNum"].ToString();
            Init();
        }
        catch (Exception ex)
        {
            // A failed read is only logged. Fields set before it keep their values, and TaskData
            // stays as before if Init was not reached.
            Trace.LogError(ex.Message + "; Data:" + ex.Data + ";Source: " + ex.Source + ";Source:" + ex.StackTrace + ";InnerException:" + ex.InnerException);
        }

    }
    /// <summary>
    /// 是否是主任务
    /// </summary>
    /// <returns></returns>
    public bool IsMainTask
    {
        get
        {
            // Uses the static row's Type, not this instance's Type field; a missing row counts as
            // not main.
            return this.TaskData != null && this.TaskData.IsMainTask;
        }
    }
    /// <summary>
    /// 转化为进度字符串
    /// 只处理主任务
    /// </summary>
    /// <returns></returns>
    public string ToRateString()
    {
        // Shows the part of TaskNum before the first comma over the count after the last colon of
        // FinishRequest. For example, TaskNum "3,9" with FinishRequest "kill:1001:10" gives
        // "3/10".
        int commaPos = TaskNum.IndexOf(',');
        if (commaPos == -1)
            return TaskNum + "/" + this.TaskData.FinishRequestCount;
        else
            return TaskNum.Remove(commaPos) + "/" + this.TaskData.FinishRequestCount;
    }
    /// <summary>
    /// 转化为状态字符串
    /// </summary>
    /// <returns></returns>
    public string ToStateString()
    {
        // Labels use [RRGGBB]…[-] colour tags: green for CanGet, cyan for Now, red for CanFinish,
        // and an empty string for any other state.
        switch (State)
        {
            case TaskState.CanGet:
                return "[00FF00]【可领取】[-]";
            case TaskState.Now:
                {
                    if (this.TaskData == null)
                    {
                        Trace.Log("任务不存在, ID为: " + TaskID);
                        return "[00FFFF]【继续】[-]";
                    }
                    // ContentType 2 and 3 get their own labels; every other type shows the
                    // continue label.
                    switch (this.TaskData.ContentType)
                    {
                        case 2:
                            return "[00FFFF]【战斗】[-]";
                        case 3:
                            return "[00FFFF]【采集】[-]";
                        default:
                            return "[00FFFF]【继续】[-]";
                    }
                }
            case TaskState.CanFinish:
                return "[FF0000]【已完成】[-]";
            default:
                return string.Empty;
        }
    }
    /// <summary>
    /// 获取当前任务NPC
    /// </summary>
    /// <returns></returns>
    public NPCItem GetNowNpc()
    {
        if (this.TaskData == null)
        {
            Trace.Log("任务不存在, ID为: " + TaskID);
            return null;
        }
        switch (State)
        {
            case TaskState.CanGet:
                return this.TaskData.GetTaskNpcItem;
            case TaskState.Now:
                return this.TaskData.TarghtTaskNpcItem;
            case TaskState.CanFinish:
                return this.TaskData.FinishTaskNpcItem;
            default:
                return null;
        }
    }
    /// <summary>
    /// 是不是当前任务需要的NPC
    /// </summary>
    /// <param name="npcid"></param>
    /// <returns></returns>
    public bool IsNowNpc(int npcid)
    {
        if (this.TaskData == null)
        {
            Trace.Log("任务不存在, ID为: " + TaskID);
            return false;
        }

        // Same state-to-NPC mapping as GetNowNpc. A state outside the three leaves npcItem null,
        // and the method returns false.
        NPCItem npcItem = null;
        switch (State)
        {
            case TaskState.CanGet:
                npcItem = this.TaskData.GetTaskNpcItem;
                break;
            case TaskState.Now:
                npcItem = this.TaskData.TarghtTaskNpcItem;
                break;
            case TaskState.CanFinish:
                npcItem = this.TaskData.FinishTaskNpcItem;
                break;
            default:
                break;
        }

        if (npcItem == null)
        {
            Trace.Log("NPC不存在, 任务ID为: " + TaskID);
            return false;
        }

        return npcItem.ID == npcid;
    }
    /// <summary>
    /// 获取当前任务NPC的地图ID
    /// </summary>
    /// <returns></returns>
    public int NowTaskMapID
    {
        // Gives -1 when there is no static row or no NPC for the state, so IsNowMap(-1) is true in
        // those cases.
        get
        {
            if (this.TaskData == null)
            {
                Trace.Log("任务不存在, ID为: " + TaskID);
                return -1;
            }

            NPCItem npcItem = null;
            switch (State)
            {
                case TaskState.CanGet:
                    npcItem = this.TaskData.GetTaskNpcItem;
                    break;
                case TaskState.Now:
                    npcItem = this.TaskData.TarghtTaskNpcItem;
                    break;
                case TaskState.CanFinish:
                    npcItem = this.TaskData.FinishTaskNpcItem;
                    break;
                default:
                    break;
            }

            if (npcItem == null)
            {
                Trace.Log("NPC不存在, 任务ID为: " + TaskID);
                return -1;
            }

            return npcItem.MapID;
        }
    }
    /// <summary>
    /// 是不是在当前任务的地图
    /// </summary>
    /// <param name="mapid"></param>
    /// <returns></returns>
    public bool IsNowMap(int mapid)
    {
        return NowTaskMapID == mapid;
    }


    public int GetID()
    {
        return this.ID;
    }

    public string GetName()
    {
        return this.TaskData.Name;
    }

    public string GetIntro()
    {
        return this.TaskData.Intro;
    }

    public string GetProcess()
    {
        return ToRateString();
    }

    public string GetReward()
    {
        return this.TaskData.Reward;
    }

    /// <summary>
    /// A direct cast, so DayActiveState must use the same numbers as TaskState.
    /// </summary>
    public DayActiveState GetState()
    {
        return (DayActiveState)this.State;
    }

    /// <summary>
    /// Every task has priority 0.
    /// </summary>
    public int GetPriority()
    {
        return 0;
    }
}
