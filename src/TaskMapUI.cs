/*
 * Shows a scrollable task map. It loads the map's background sprite, clones one NPC button per map
 * NPC plus dynamic NPCs that come from active tasks, and counts avatar load callbacks to know when
 * loading is done. OnTryOpen loads the background, makes sure user tasks are loaded, runs LoadNpc
 * and only then calls the base open. Task update events are debounced by a frame counter in Update
 * before RefreshTask rebuilds the dynamic NPCs. ResetPos and Refresh share isResetPos, so the
 * first Refresh after a reset only closes the mask. CheckAutoMoveTask scrolls to the main task's
 * NPC and clicks it, switching maps first when the NPC is on another map.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TaskMapUI : UIBase
{
    public UIBackground mapBG;
    public UIPanel panel_bg;
    public NpcClickCog npcClick;
    public UIAnchor npcAnchor;
    public UIScrollView scrollView;
    public NPCItem lastTaskNpc;
    public UIPanel itemsPanel;

    /// <summary>
    /// Current map; set by OnTryOpen, the UpdateMap event and the auto map switch, and read by most
    /// methods without a null check.
    /// </summary>
    private TaskMapItem _mapData;

    /// <summary>
    /// Avatar load callbacks received versus expected; when they become equal, the mask closes and
    /// _onLoadFinished fires.
    /// </summary>
    private int _curLoadNpcCount;
    private int _maxLoadNpcCount;
    private int _taskCount;
    /// <summary>
    /// Stored by LoadNpc and cleared after it is called, so it runs at most once per load.
    /// </summary>
    private OnBack _onLoadFinished;

    /// <summary>
    /// The first entries follow _mapData.npcList in order, as LoadNpc builds them, and dynamic task
    /// NPCs are appended after them; RefreshTask trims everything past npcList.Count on that basis.
    /// </summary>
    public List<NpcClickCog> itemlist = new List<NpcClickCog>();
    public UILoadPoint uiLoadPoint;


    /// <summary>
    /// 是否是刚刚加载完成的地图,防止底层任务变化多次触发该界面的initTask
    /// </summary>
    private bool isResetPos = false;


    protected override void Awake()
    {
        base.Awake();
    }

    /// <summary>
    /// -1 means idle; 0 or more counts frames since the last task update event.
    /// </summary>
    int _nRefreshTask = -1;

    void Update()
    {
        // Each event resets the counter to 0, so RefreshTask runs on the 11th Update after the
        // last event in a burst.
        if (_nRefreshTask > -1)
        {
            _nRefreshTask++;

            if (_nRefreshTask > 10)
            {
                RefreshTask();
                _nRefreshTask = -1;
            }
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        // ResetPos sets isResetPos, so the Refresh from the coroutine below only closes the mask
        // and skips the auto move.
        ResetPos();
        // The handler is removed in OnDestroy.
        Global.GetInstance().Event_TaskUpdate.add(OnRefreshTask);
        MonoMainScene.GetNowScene<MonoMainScene>().PlaySound("Sound-Copy");
        if (_mapData.ID == 102)
        {
            GuideMgr.GetInstance().SendGuideMsg("点击江州剧情副本");
        }

        StartCoroutine(OnUpdateActiveList());
    }

    IEnumerator OnUpdateActiveList()
    {
        // Waits until the end of the frame before refreshing.
        yield return new WaitForEndOfFrame();

        Refresh();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        DestroyItem();
        Global.GetInstance().Event_TaskUpdate.remove(OnRefreshTask);
    }

    void OnRefreshTask(object obj)
    {
        _nRefreshTask = 0;
    }

    public void RefreshTask()
    {
        // The mask is closed later by LoadTaskInfo when no dynamic NPC is created, otherwise by
        // onLoadAvatarBack once all avatars report back.
        UIMask.Open();

        // Drops the dynamic NPCs; for example, with 5 map NPCs and 7 items, indices 5 and 6 are
        // destroyed and 2 entries are removed.
        if (itemlist.Count > _mapData.npcList.Count)
        {
            for (int i = _mapData.npcList.Count; i < itemlist.Count; i++)
            {
                Destroy(itemlist[i].gameObject);
            }
            int count = itemlist.Count - _mapData.npcList.Count;

            itemlist.RemoveRange(_mapData.npcList.Count, count);
        }

        // The template is switched on only while LoadTaskInfo clones it and is switched off
        // afterwards.
        npcClick.gameObject.SetActive(true);
        // Passing true resets the load counters, so only the newly created dynamic NPCs are
        // counted.
        LoadTaskInfo(true);
        npcClick.gameObject.SetActive(false);
    }

    public void CheckAutoMoveTask()
    {
        if (!Global.GetInstance().autoMoveTask)
        {
            return;
        }
        // The flag is cleared before playing, so each time it is set it triggers one auto move.
        Global.GetInstance().autoMoveTask = false;
        PlayAutoMoveTask();
    }

    private void PlayAutoMoveTask()
    {
        TaskInfo task = Global.GetInstance().usertask.GetMainTask();
        if (task == null)
        {
            return;
        }
        var nowNpc = task.GetNowNpc();
        if (nowNpc == null)
        {
            return;
        }
        if (nowNpc.MapID == _mapData.ID)
        {
            // Half of the map width beyond the 640-wide view; a 1280-wide sprite gives maxW = 320.
            float maxW = (mapBG.nowSprite.width - 640) / 2;
            // Relative scroll move toward the NPC; with maxW 320, the NPC at x 500 and the scroll
            // at 0, pos.x = 320 - 500 - 128 + 320 = 12, which needs no clamp.
            var pos = new Vector3(maxW - nowNpc.Pos.x - 128, 0, 0);
            pos.x += (320 - scrollView.transform.localPosition.x);
            var itempos = pos.x + scrollView.transform.localPosition.x;

            // Clamps the resulting scroll position to the range -maxW to maxW; the current x is
            // subtracted because pos is a relative move.
            if (itempos < 0 && itempos < -maxW)
            {
                pos.x = -maxW - scrollView.transform.localPosition.x;
            }
            else if (itempos > 0 && itempos > maxW)
            {
                pos.x = maxW - scrollView.transform.localPosition.x;
            }

            // If the NPC is already lastTaskNpc, no scroll happens; otherwise the mask is shown
            // during the 600 tween. CheckNextTalk only clicks when lastTaskNpc equals nowNpc.
            if (lastTaskNpc == nowNpc)
            {
                CheckNextTalk(nowNpc);
            }
            else
            {
                UIMask.Open();
                scrollView.TweenMoveRelative(pos, 600, true, delegate { UIMask.Close(); CheckNextTalk(nowNpc); });
            }
        }
        else
        {
            // The NPC is on another map, so the map is switched here, subject to NewGameHelper
            // allowing it.
            if (!NewGameHelper.CanAutoChangeTaskMap()) return;

            var worldMap = Global.GetInstance().worldInfoData.FindMap(nowNpc.MapID);
            if (worldMap == null) return;
            // When this task opens that map and its open effect is still pending, the world map UI
            // takes over instead.
            if (worldMap.OpenTask == task.TaskID && worldMap.NeedPlayOpenEffect)
            {
                MonoMainScene.GetNowScene<GameMainScene>().SetWorldMapUIShow(true, worldMap); return;
            }

            Global.GetInstance().usertask.selectMap = _mapData = worldMap;

            // The loading label is closed by a 2000 timer, independently of the sprite load.
            uiLoadPoint.Play(_mapData.Name);
            GTimer.AddTimer(MonoMainScene.mono, 2000, delegate
            {
                uiLoadPoint.Close();
            });

            // Chain: background, then NPCs, then positions. autoMoveTask is set again and
            // isResetPos is cleared after ResetPos set it, so Refresh reaches CheckAutoMoveTask,
            // which now finds the NPC on this map.
            mapBG.LoadDynamicSprite(_mapData.BG, MonoMainScene.mono, delegate
             {
                 LoadNpc(delegate
                 {
                     ResetMapAndNpcPos();
                     Global.GetInstance().autoMoveTask = true;
                     isResetPos = false;
                     Refresh();
                 });
             });
        }
    }

    private void ReadyRefresh(object obj)
    {
        Refresh();
    }

    private void CheckNextTalk(NPCItem nowNpc)
    {
        GuideMainUI gideUI = UIBaseMgr.GetInstance().GetUI(typeof(GuideMainUI).Name) as GuideMainUI;
        if (gideUI != null && gideUI.GuideIsOpen())
        {
            return;
        }
        // Clicks only when no function tip is opening, UIMessage is closed, talkLvUp is off and
        // the NPC is lastTaskNpc.
        if (!MonoMainScene.GetNowScene<GameMainScene>().uiOpenFunTips.Opening
            && !UIBaseMgr.GetInstance().UIIsOpen("UIMessage")
            && !Global.GetInstance().talkLvUp
            && (lastTaskNpc == nowNpc))
        {
            var item = GetNpc(nowNpc.ID);
            if (item != null)
            {
                item.OnClick();
            }
        }
    }

    /// <summary>
    /// Creates NPC buttons for dynamic NPCs of active tasks on this map and gives every item the
    /// tasks whose current NPC it is. With false, the counters left by LoadNpc are kept, so the
    /// expected total covers both map and dynamic NPCs.
    /// </summary>
    private void LoadTaskInfo(bool onlyUpdateTask)
    {
        _taskCount = 0;
        if (onlyUpdateTask)
        {
            _curLoadNpcCount = _maxLoadNpcCount = 0;
        }

        List<TaskInfo> list = Global.GetInstance().usertask.GetTaskByMap(_mapData.ID);
        foreach (TaskInfo task in list)
        {
            if (task.State == TaskState.No)
                continue;

            var nowNpc = task.GetNowNpc();
            if (nowNpc != null && nowNpc.IsDynamicNpc && nowNpc.MapID == _mapData.ID)
            {
                _maxLoadNpcCount++;

                var obj = PrefabHelper.InstantiatePrefab(npcClick.gameObject, npcAnchor.gameObject);
                var npc = obj.GetComponent<NpcClickCog>();
                npc.SetInfo(nowNpc, onLoadAvatarBack);

                itemlist.Add(npc);
            }
        }

        // _taskCount totals the matches across all items; an item with no matching task gets an
        // empty list.
        foreach (NpcClickCog item in itemlist)
        {
            List<TaskInfo> taskList = new List<TaskInfo>();
            foreach (TaskInfo task in list)
            {
                if (task.IsNowNpc(item.npcID))
                {
                    _taskCount++;

                    taskList.Add(task);
                }
            }
            item.SetTask(taskList);
        }

       
        // Nothing is waiting for an avatar, so loading finishes at once; from LoadNpc this happens
        // only when the map has no NPCs and no dynamic NPC was added.
        if (_maxLoadNpcCount == 0)
        {
            UIMask.Close();
            if (_onLoadFinished != null)
            {
                _onLoadFinished();
                _onLoadFinished = null;
            }
        }
        
    }


    public void ResetMapAndNpcPos()
    {
        ResetPos();
        npcAnchor.RunOnce();
    }

    /// <summary>
    /// When ResetPos has just run, consumes the flag and only closes the mask; otherwise resets the
    /// clip region and scroll position, then tries the auto move.
    /// </summary>
    public void Refresh()
    {
        if (isResetPos == true)
        {
            isResetPos = false;
            UIMask.Close();
            
            return;
        }
        else
        {
            

            // Clip width is 640 divided by Config.NowScale, with a height of 1136.
            panel_bg.baseClipRegion = new Vector4(2, 0, 640f / Config.NowScale, 1136);
            scrollView.relativePositionOnReset.x = 0;
            scrollView.ResetPosition();

            CheckAutoMoveTask();
        }
    }

    private void onLoadAvatarBack()
    {
        _curLoadNpcCount++;
        // Equality means this fires once, when the last expected avatar reports.
        if (_curLoadNpcCount == _maxLoadNpcCount)
        {
            UIMask.Close();
            if (_onLoadFinished != null)
            {
                _onLoadFinished();
                _onLoadFinished = null;
            }
        }
    }

    protected override void OnDisable()
    {
        // All NPC buttons are destroyed here; OnTryOpen rebuilds them through LoadNpc.
        DestroyItem();
        base.OnDisable();
        
    }


    void DestroyItem()
    {
        foreach (NpcClickCog item in itemlist)
        {
            Destroy(item.gameObject);
        }
        itemlist.Clear();
    }

    public override void RecvUIEvent(string evename, object data)
    {

        switch (evename)
        {

            case "UpdateMap":

                _mapData = Global.GetInstance().usertask.selectMap;

                // ResetPos runs only from the load callback, while Refresh below is called right
                // after the load starts.
                mapBG.LoadDynamicSprite(_mapData.BG, MonoMainScene.mono, delegate { ResetPos(); });
                

                Refresh();

                
                break;
        }
    }

    protected override void OnTryOpen(object[] objs, opencallback callback)
    {
        _mapData = Global.GetInstance().usertask.selectMap;
        // With no selected map, the panel is not opened.
        if (_mapData == null) return;

        mapBG.LoadDynamicSprite(_mapData.BG, MonoMainScene.mono, delegate
            {
                if (!(Global.GetInstance().usertask.loadok))
                {
                    // User tasks are loaded first when needed; if that load fails, the base open
                    // never runs.
                    Global.GetInstance().usertask.LoadUserTask(MonoMainScene.mono, delegate(bool loadok)
                        {
                            if (loadok)
                            {
                                LoadNpc(delegate
                                    {
                                        base.OnTryOpen(objs, callback);
                                    });
                            }
                        });
                }
                else
                {
                    LoadNpc(delegate
                        {
                            base.OnTryOpen(objs, callback);
                        });
                }
            });
    }

    void LoadNpc(OnBack onBack)
    {
        UIMask.Open();

        _onLoadFinished = onBack;

        // Counters restart here, then LoadTaskInfo(false) adds the dynamic NPCs on top of these
        // counts.
        _curLoadNpcCount = _maxLoadNpcCount = 0;

        DestroyItem();
        npcClick.gameObject.SetActive(true);
        foreach (NPCItem item in _mapData.npcList)
        {
            _maxLoadNpcCount++;
            var obj = PrefabHelper.InstantiatePrefab(npcClick.gameObject, npcAnchor.gameObject);
            var npc = obj.GetComponent<NpcClickCog>();
            npc.SetInfo(item, onLoadAvatarBack);

            itemlist.Add(npc);
        }

        //! 添加了npc之后需要刷新一下任务信息
        LoadTaskInfo(false);
        npcClick.gameObject.SetActive(false);
    }

    public override void SetShow(bool bshow)
    {
        // The mask is closed on every show change.
        UIMask.Close();
        base.SetShow(bshow);
    }


    void ResetPos()
    {
        // Items panel clip matches the map sprite size.
        itemsPanel.baseClipRegion = new Vector4(0, 0, mapBG.nowSprite.width, mapBG.nowSprite.height);
        isResetPos = true;
        panel_bg.baseClipRegion = new Vector4(2, 0, 640f / Config.NowScale, 1136);
        scrollView.relativePositionOnReset.x = 0;
        TaskInfo task = Global.GetInstance().usertask.GetMainTask();
        if (task != null)
        {
            var nowNpc = task.GetNowNpc();
            if (nowNpc != null && nowNpc.MapID == _mapData.ID)
            {
                // Scroll ratio for the main task NPC: x below 320 gives 0, otherwise (x - 320) /
                // (width - 640); with a 1280 sprite, an NPC at 640 gives 0.5.
                scrollView.relativePositionOnReset.x = nowNpc.Pos.x < 320 ? 0 : (nowNpc.Pos.x - 320) / (mapBG.nowSprite.width - 640);
            }
        }
        scrollView.ResetPosition();

    }

    public bool IsNowMap(int mapid)
    {
        return _mapData.ID == mapid;
    }

    public NpcClickCog GetNpc(int id)
    {
        // Linear search that returns the first item with that npcID, or null.
        foreach (NpcClickCog item in itemlist)
        {
            if (item.npcID == id)
            {
                return item;
            }
        }
        return null;
    }
}
