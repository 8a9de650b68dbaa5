/*
 * Fills the name, state and intro labels of one task row from a TaskInfo.
 */
using UnityEngine;

public class TaskInfoItemCog : MonoBehaviour
{
	public UILabel taskName;
	public UILabel taskState;
	public UILabel taskInfo;

	TaskInfo _task;

	public void SetTask(TaskInfo task)
	{
		_task = task;
		Refresh();
	}

	void Refresh()
	{
		// Without TaskData the name and intro are blank, but the state text is still set from the
		// task.
		taskName.text = _task.TaskData != null ? _task.TaskData.Name : string.Empty;
		taskState.text = _task.ToStateString();
		taskInfo.text = _task.TaskData != null ? _task.TaskData.Intro : string.Empty;
	}
}
