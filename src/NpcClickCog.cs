/*
 * Places one NPC marker on the task map and routes clicks on it. SetInfo positions the marker and
 * loads its image, and clicks are ignored until that load finishes or while a level-up is showing.
 * Type 1 NPCs open NewNpcTalkUI with the list given to SetTask, and other NPCs open the collect
 * panel. SetTask shows an icon for the most advanced task state.
 */
using UnityEngine;
using System.Collections.Generic;

public class NpcClickCog : MonoBehaviour
{
    public TaskMapUI mainUI;
    public UISpriteCard npcShow;
    public GameObject nameShow;
    public UILabel npcName;
    public UISprite stateImg;

    public NewNpcTalkUI talkUI;
    public CollectUI collectUI;

    public GameObject maskShow;
    public TweenScale taskTween;
    public GameObject taskingShow;

    NPCItem _npc;
    /// <summary>
    /// One-shot callback passed to SetInfo; it runs after the avatar loads and is then dropped.
    /// </summary>
    OnBack _onLoadBack;
    List<TaskInfo> _tasklist;
    /// <summary>
    /// Stays true until the avatar load completes in LoadAvatarOver.
    /// </summary>
    bool _lock = true;

    void Awake()
    {
        UIEventListener.Get(stateImg.gameObject).onClick = OnClickTask;
    }

    public void SetInfo(NPCItem item, OnBack onBack)
    {
        _npc = item;
        _onLoadBack = onBack;
        Refresh();
    }
    /// <summary>
    /// Returns 0 when no NPC has been set.
    /// </summary>
    public int npcID{ 
        get{ 
            return _npc != null ? _npc.ID : 0;
        }
    }


    void OnClickTask(GameObject obj)
    {
        OnClick();
    }

    public void OnClick()
    {
        if (_lock || Global.GetInstance().talkLvUp) { return; }
        
        // Type 1 passes the NPC and the list last given to SetTask, so SetTask must run before the
        // first click.
        if (_npc.Type == 1)
        {
            talkUI.TryOpen(new object[] { _npc, _tasklist }, delegate(UIBase ui)
            {
                talkUI.SetShow(true);
            }, false);
        }
        else
        {
            // Any other type records the NPC on the map and opens the collect panel with the NPC's
            // name.
            mainUI.lastTaskNpc = _npc;
            collectUI.collectName = _npc.Name;
            collectUI.gameObject.SetActive(true);
        }
        
    }

    void Refresh()
    {
        npcName.text = _npc.Name;
        // Only x and y come from the NPC's position; z keeps the marker's current value.
        Vector3 pos = gameObject.transform.localPosition;
        pos.x = _npc.Pos.x;
        pos.y = _npc.Pos.y;

        _lock = true;
        if (_npc.Type == 1)
        {
            npcShow.Load(MonoMainScene.mono, _npc.AvatarID, AssetType.Card, CardSize.Small, delegate
            {
                LoadAvatarOver();
            }, true);
            maskShow.SetActive(true);
        }
        else
        {
            npcShow.Load(MonoMainScene.mono, _npc.AvatarID, AssetType.Background, CardSize.Item, delegate
            {
                LoadAvatarOver();
            }, true);

            // Images that are not type 1 are shifted 113.6 left and up, and the name label is
            // moved, e.g. an NPC at (200, 100) lands at (86.4, 213.6).
            pos.x -= 113.6f;
            pos.y += 113.6f;
            nameShow.transform.localPosition = new Vector3(97.6f, -96.6f, 0f);
            maskShow.SetActive(false);
        }
        gameObject.transform.localPosition = pos;

        // The state icon and the collect panel stay hidden until SetTask or a click shows them.
        stateImg.gameObject.SetActive(false);
        collectUI.gameObject.SetActive(false);
    }

    private void LoadAvatarOver()
    {
        if (_onLoadBack != null)
        {
            _onLoadBack();
            _onLoadBack = null;
        }
        _lock = false;
    }

    public void SetTask(List<TaskInfo> tasks)
    {
        _tasklist = tasks;
        if (_tasklist.Count == 0)
        {
            stateImg.gameObject.SetActive(false);
            taskingShow.SetActive(false);
        }
        else
        {
            stateImg.gameObject.SetActive(true);
            TaskInfo s = _tasklist[0];
            // Keeps the task whose State compares highest; because the test is strict, the earlier
            // entry stays when states are equal.
            for (int i = 1; i < _tasklist.Count; i++)
            {
                if (s.State < _tasklist[i].State)
                {
                    s = _tasklist[i];
                }
            }

            switch (s.State)
            {
                // A No state hides the icon even though the list was not empty.
                case TaskState.No:
                    stateImg.gameObject.SetActive(false);
                    taskingShow.SetActive(false);
                    break;
                case TaskState.CanGet:
                    stateImg.spriteName = "任务_！";
                    break;
                case TaskState.Now:
                    stateImg.spriteName = "任务_！";
                    break;
                case TaskState.CanFinish:
                    stateImg.spriteName = "任务_？";
                    break;
            }

            // The tween restarts from the beginning on every SetTask call whose chosen task is not
            // No.
            if (s.State != TaskState.No)
            {
                taskTween.ResetToBeginning();
                taskTween.PlayForward();
                taskingShow.SetActive(true);
                stateImg.MakePixelPerfect();
            }
        }
    }
}
