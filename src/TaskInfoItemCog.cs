using UnityEngine;

/// <summary>
/// One row in the quest list, showing the name, state text and description.
/// </summary>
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
		taskName.text = _task.TaskData.Name;
		taskState.text = _task.ToStateString();
		taskInfo.text = _task.TaskData.Intro;
	}
}
