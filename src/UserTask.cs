/*
 * The player's tasks, built on JsonListBase<TaskInfo>. dataList is the source, and Refresh
 * rebuilds the CanGet, Now and CanFinish lists after every delete, update or load. loadok becomes
 * true only after LoadUserTask succeeds or InitUserTask runs.
 */
using UnityEngine;
using System.Collections.Generic;

public class UserTask : JsonListBase<TaskInfo>
{
    public List<TaskInfo> CanGetTask = new List<TaskInfo>();
    public List<TaskInfo> NowTask = new List<TaskInfo>();
    public List<TaskInfo> CanFinishTask = new List<TaskInfo>();

    public TaskMapItem selectMap;

    private bool _loadok = false;
    /// <summary>
    /// Any assignment clears the flag, whatever value is assigned. Only the two load paths set it
    /// to true.
    /// </summary>
    public bool loadok
    {
        get
        {
            return _loadok;
        }
        set
        {
            _loadok = false;
        }
    }

    /// <summary>
    /// Removes the first entry with this ID. The break is required, because the list cannot be
    /// enumerated further after Remove.
    /// </summary>
    public void DelTask(int id)
    {
        foreach (TaskInfo info in dataList)
        {
            if (info.ID == id)
            {
                dataList.Remove(info);
                Refresh();
                break;
            }
        }
    }

    /// <summary>
    /// Matches on the entry id. If one is found, only its state changes; otherwise a new entry is
    /// added, and only then is taskid used. Both paths rebuild the state lists.
    /// </summary>
    public void UpdateTask(int id, int taskid, TaskState state)
    {
        foreach (TaskInfo info in dataList)
        {
            if (info.ID == id)
            {
                info.State = state;
                Refresh();
                return;
            }
        }
        TaskInfo t = new TaskInfo(id, taskid, state);
        dataList.Add(t);
        Refresh();
    }

    public void LoadUserTask(MonoBehaviour mono, OnFinish onfinish)
    {
        NetManager.GetAllDoTask(mono, delegate(NetReceive receive)
        {
            if (receive.isComplate)
            {
                // Existing entries are nulled and cleared before the reply is read. A failed
                // request leaves the old tasks and loadok as they were.
                if (dataList != null)
                {
                    for (int i = 0; i < dataList.Count; ++i)
                    {
                        dataList[i] = null;
                    }
                    dataList.Clear();
                }
                Deserialize(receive.body.listData);
                Refresh();
                onfinish(true);
                // _loadok is set after onfinish runs, so the callback itself still sees the
                // previous loadok value.
                _loadok = true;
            }
            else
            {
                onfinish(false);
            }
        }
        );
    }

    public void InitUserTask(MiniJsonData jsondata)
    {
        if (dataList != null)
        {
            for (int i = 0; i < dataList.Count; ++i)
            {
                dataList[i] = null;
            }
            dataList.Clear();
        }
        Deserialize(jsondata.listData);
        Refresh();
        _loadok = true;
    }

    /// <summary>
    /// Entries whose state is none of these three appear in no bucket.
    /// </summary>
    void Refresh()
    {
        CanGetTask.Clear();
        NowTask.Clear();
        CanFinishTask.Clear();
        foreach (TaskInfo info in dataList)
        {
            switch (info.State)
            {
                case TaskState.CanGet:
                    CanGetTask.Add(info);
                    break;

                case TaskState.Now:
                    NowTask.Add(info);
                    break;

                case TaskState.CanFinish:
                    CanFinishTask.Add(info);
                    break;
            }
        }
    }

    public List<TaskInfo> GetTaskByMap(int mapid)
    {
        List<TaskInfo> list = new List<TaskInfo>();
        foreach (TaskInfo t in dataList)
        {
            if (t.IsNowMap(mapid))
            {
                list.Add(t);
            }
        }

        return list;
    }

    public TaskInfo GetMainTask()
    {
        if (dataList == null)
        {
            return null;
        }

        foreach (TaskInfo t in dataList)
        {
            if (t.IsMainTask)
            {
                return t;
            }
        }

        return null;
    }

    /// <summary>
    /// True only when a main task exists, its current map is found, and the user's level is at
    /// least that map's OpenLevel.
    /// </summary>
    public bool HasTask()
    {
        TaskInfo task = this.GetMainTask();
        if (task == null)
        {
            return false;
        }
        TaskMapItem map = Global.GetInstance().worldInfoData.FindMap(task.NowTaskMapID);
        if (map == null)
        {
            return false;
        }
        return Global.GetInstance().user.lv >= map.OpenLevel;
    }
}
