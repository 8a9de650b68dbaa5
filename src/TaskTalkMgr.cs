/*
 * Shared ID lookup for task talk entries. Init builds a new dictionary on each call, and the last
 * of any duplicate IDs wins. GetTaskTalk returns null for an unknown ID and needs Init to have run
 * first, because taskTalkList starts out null.
 */
using UnityEngine;
using System.Collections.Generic;

public class TaskTalkMgr
{
    public Dictionary<int, TaskTalkItem> taskTalkList;

    private static TaskTalkMgr _instance = null;
    public static TaskTalkMgr GetInstance()
    {
        if (_instance == null)
        {
            _instance = new TaskTalkMgr();
        }
        return _instance;
    }

    public void Init(TaskTalkData tasktalk)
    {
        taskTalkList = new Dictionary<int, TaskTalkItem>();
        for (int i = 0; i < tasktalk.data.Length; ++i)
        {
            TaskTalkItem item = tasktalk.data[i];
            taskTalkList[item.ID] = item;
        }
    }

    public bool initok
    {
        get
        {
            return taskTalkList != null;
        }
    }

    public TaskTalkItem GetTaskTalk(int talkid)
    {
        if (!taskTalkList.ContainsKey(talkid))
        {
            return null;
        }
        return taskTalkList[talkid];
    }
}
