/*
 * Holds one line of task dialog, linked to the next line by NextID, where 0 ends the chain. The
 * next line is fetched from TaskTalkMgr once and kept. The speaker name and text pass through the
 * game text formatter on every read.
 */
using System;
/// <summary>
/// 任务互动
/// Task_Talk.xml
/// </summary>
[Serializable]
public class TaskTalkItem
{
    //ID
    public int ID;
    public string AvatarID;
    //名称
    public string Name;
    //内容
    public string Info;
    public int NextID;


    //------下一个对话内存
    private TaskTalkItem _nextTalk;

    public TaskTalkItem()
    { 
    }
    /// <summary>
    /// 对话内容
    /// </summary>
    public string TalkText
    {
        get
        {
            return TextFormatHelper.FormatGameText(Info);
        }
    }
    /// <summary>
    /// 讲话的人名
    /// </summary>
    public string TalkName
    {
        get
        {
            return TextFormatHelper.FormatGameText(Name);
        }
    }
    /// <summary>
    /// 下个任务对话
    /// </summary>
    public TaskTalkItem NextTalk
    {
        get
        {
            if (NextID == 0)
                return null;
            if (_nextTalk != null)
                return _nextTalk;
            _nextTalk = TaskTalkMgr.GetInstance().GetTaskTalk(NextID);
            return _nextTalk;
        }
    }
}
