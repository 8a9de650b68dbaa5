/*
 * Shared index of task configuration. Init copies the task array into taskInfoList and, in one
 * pass, groups tasks by Line, collects main tasks in source order and maps each task by ID.
 * GetTasksByLine and GetTask then answer from those tables and return null for unknown keys.
 */
using UnityEngine;
using System.Collections.Generic;

public class TaskMgr
{
    public List<TaskItem> taskInfoList;
    /// <summary>
    /// Maps a line number to its tasks in source order. The lists returned to callers are these
    /// same objects, so changing one changes the index.
    /// </summary>
    private Dictionary<int, List<TaskItem>> _taskLineList = new Dictionary<int, List<TaskItem>>();
    private Dictionary<int, TaskItem> _taskList = new Dictionary<int, TaskItem>();
    private List<TaskItem> _mainTask = new List<TaskItem>();

	public TaskMgr(){}

    private static TaskMgr _instance = null;
    public static TaskMgr GetInstance()
    {
        if (_instance == null)
        {
            _instance = new TaskMgr();
        }
        return _instance;
    }

    public List<TaskItem> mainTask
    {
        get
        {
            return _mainTask;
        }
    }

    /// <summary>
    /// task must not be null. The line lists and _mainTask are never cleared, so a second Init
    /// appends duplicates to them, while _taskList entries are only overwritten.
    /// </summary>
    public void Init(TaskData task)
    {
        taskInfoList = new List<TaskItem>(task.data);
        foreach (TaskItem item in taskInfoList)
        {
            int line = item.Line;
            // Also replaces a key that is present but holds a null list.
            if (!_taskLineList.ContainsKey(line) || _taskLineList[line] == null)
            {
                _taskLineList[line] = new List<TaskItem>();
            }
            _taskLineList[line].Add(item);

            if (item.IsMainTask)
            {
                _mainTask.Add(item);
            }

            // With duplicate IDs, the last task wins here, but both stay in their line list.
            _taskList[item.ID] = item;
        }
    }

    public bool initok
    {
        get
        {
            return taskInfoList != null;
        }
    }

    public List<TaskItem> GetTasksByLine(int line)
    {
        if (_taskLineList.ContainsKey(line))
        {
            return _taskLineList[line];
        }
        return null;
    }

    public TaskItem GetTask(int taskid)
    {
        if (_taskList.ContainsKey(taskid))
        {
            return _taskList[taskid];
        }
        return null;
    }
}
