/*
 * Shows the world map. WorldMapUI loads the user's copy data and task data if needed, loads the
 * first world's background, and only then completes the base open. Each enable spawns one
 * MapItemCog per map of that world from a hidden template. An item hides itself if the main task
 * has not reached the map's opening task or if its icon is "none". Clicking an item checks the
 * level, then either closes the map, offers to enter the map's copy, or selects the map and
 * switches to the task map window. The map passed as the open argument plays an opening effect and
 * clicks itself after 1.5 seconds.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One clickable map on the world map. Its data comes from SetInfo, and it reacts to NGUI's OnClick
/// message through the collider added in Start.
/// </summary>
public class MapItemCog : MonoBehaviour
{
    /// <summary>
    /// 图片
    /// </summary>
    public UISprite bgimg;

    public GameObject newOpenImg;

    public UISprite newOpenBG;
    /// <summary>
    /// 有任务显示
    /// </summary>
    public GameObject hasTaskShow;

    /// <summary>
    /// 任务地图
    /// </summary>
    public TaskMapUI taskMapUI;

    /// <summary>
    /// 好友组件
    /// </summary>
    public UIMessage message;

    /// <summary>
    /// 地图数据
    /// </summary>
    private TaskMapItem _mapData;

    public TaskMapItem mapData
    {
        get
        {
            return _mapData;
        }
    }

    void Start()
    {
        NGUITools.AddWidgetCollider(gameObject);
    }

    public void SetInfo(TaskMapItem item, bool playeffect)
    {
        _mapData = item;
        // With playeffect set, the new-open image and its background show in place of the normal
        // image.
        newOpenImg.SetActive(playeffect);
        bgimg.gameObject.SetActive(!playeffect);
        newOpenBG.gameObject.SetActive(playeffect);
        Refresh();

        if (playeffect)
        {
            PlayOpenEffect();
        }
    }

    void OnClick()
    {
        // The order of checks matters. The level gate comes first. Clicking the already selected
        // map just closes the world map. Copy redirection comes next, and only after that does the
        // map become selected.
        if (Global.GetInstance().user.lv < _mapData.OpenLevel)
        {
            UIAlter.ShowInfo(_mapData.Name + "需要" + _mapData.OpenLevel + "级，请前往副本升级");
            return;
        }
        if (Global.GetInstance().usertask.selectMap == _mapData)
        {
            MonoMainScene.GetNowScene<GameMainScene>().SetWorldMapUIShow(false);
            return;
        }
        if (CheckGoToCopy())
        {
            return;
        }
        Global.GetInstance().usertask.selectMap = _mapData;
        // When the window state is already TaskMap, the task map is reopened directly, with its
        // map and NPC positions reset and its content refreshed, instead of assigning the state.
        if (Global.GetInstance().gamewindowstate == GameWindowState.TaskMap)
        {
            taskMapUI.TryOpen((object[])null, (ui) =>
            {
                taskMapUI.ResetMapAndNpcPos();
                taskMapUI.Refresh();
            });
            return;
        }
        Global.GetInstance().gamewindowstate = GameWindowState.TaskMap;
    }

    bool CheckGoToCopy()
    {
        // A map that still shows tasks never redirects, so the click falls through to selecting
        // that map.
        if (hasTaskShow.activeSelf)
        {
            return false;
        }
        // CopyID 0 leads back to the main screen. If already in GameMain, the world map is hidden;
        // otherwise the state switches to GameMain. It returns true either way.
        if (_mapData.CopyID == 0)
        {
            //不需要完成副本
            if (Global.GetInstance().gamewindowstate == GameWindowState.GameMain)
            {
                MonoMainScene.GetNowScene<GameMainScene>().SetWorldMapUIShow(false);
                return true;
            }
            else
            {
                Global.GetInstance().gamewindowstate = GameWindowState.GameMain;
                return true;
            }
        }
        CopyData copydata = _mapData.copyInfo;
        if (copydata == null)
        {
            return false;
        }
        CopyLevelState state = Global.GetInstance().usercopy.GetCopyState(copydata);
        // A copy is offered only when it is cleared or current. Any other state lets the map be
        // selected normally.
        if (state == CopyLevelState.Clear || state == CopyLevelState.Now)
        {
            GoToCopy(copydata);
            return true;
        }
        return false;
    }

    void GoToCopy(CopyData copy)
    {
        // The prompt text carries NGUI colour tags. On confirm, the last level and active copy are
        // reset, this copy is selected, and the window state switches to Copy.
        message.Load("[4d2d09]您已经完成" + _mapData.Name + "地图的剧情，是否进入" + copy.copyname + "[ff3600]副本[-]?[-]", () =>
        {
            Global.GetInstance().usercopy.lastCopyLevel = null;
            Global.GetInstance().usercopy.selectcopy = copy;
            Global.GetInstance().usercopy.selectActiveCopy = null;
            Global.GetInstance().gamewindowstate = GameWindowState.Copy;
            message.Close();
        }, true);
    }

    void Refresh()
    {
        TaskInfo task = Global.GetInstance().usertask.GetMainTask();
        // With no main task, this check is skipped and the map stays shown.
        if (task != null && task.TaskID < _mapData.OpenTask)
        {
            gameObject.SetActive(false);
            return;
        }
        if (_mapData.Icon == "none")
        {
            gameObject.SetActive(false);
            return;
        }
        bgimg.spriteName = _mapData.Icon;
        bgimg.MakePixelPerfect();

        newOpenBG.spriteName = _mapData.Icon;
        newOpenBG.MakePixelPerfect();

        Vector3 newpos = gameObject.transform.localPosition;
        newpos.x = _mapData.Pos.x;
        newpos.y = _mapData.Pos.y;
        gameObject.transform.localPosition = newpos;

        BoxCollider col = GetComponent<BoxCollider>();
        if (col != null)
        {
            // The collider takes the image's size after MakePixelPerfect, so the clickable area
            // matches the picture.
            Vector3 size = new Vector3(bgimg.width, bgimg.height);
            col.size = size;
        }

        RefreshTask();
    }

    void RefreshTask()
    {
        List<TaskInfo> lsttask = Global.GetInstance().usertask.GetTaskByMap(_mapData.ID);

        hasTaskShow.SetActive(lsttask.Count > 0);
    }

    public void PlayOpenEffect()
    {
        // The show lock is held for 1500 ms, after which the item clicks itself as if the player
        // had chosen the new map, and then the lock is released.
        Global.GetInstance().SetShowLock(true);
        GTimer.AddTimer(this, 1500, (obj) =>
        {
            OnClick();
            Global.GetInstance().SetShowLock(false);
        });
    }
}

public class WorldMapUI : UIBase
{
    /// <summary>
    /// 背景
    /// </summary>
    public UIBackground worldBG;
    /// <summary>
    /// 地图的item
    /// </summary>
    public MapItemCog mapItem;
    /// <summary>
    /// 滚动背景
    /// </summary>
    public UIPanel panel_bg;

    public UIScrollView scrollView;

    public UIAnchor mapAnchor;

    public GameObject backClick;

    private WorldMapItem worldData;

    public List<MapItemCog> itemlist = new List<MapItemCog>();

    private TaskMapItem nowOpenTaskMap;

    void Start()
    {
        ResetPos();
        UIEventListener.Get(backClick).onClick = OnClose;
    }

    void OnClose(GameObject obj)
    {
        GuideMgr.GetInstance().SendGuideMsg("点击世界地图关闭按钮");
        SetShow(false);
        // Closing also returns the window state to GameMain, not just hiding the panel.
        Global.GetInstance().gamewindowstate = GameWindowState.GameMain;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        ResetPos();
        Refresh();

        GuideMgr.GetInstance().SendGuideMsg("点击主界面剧情按钮");
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        DestroyItem();
    }

    void Refresh()
    {
        DestroyItem();
        mapItem.gameObject.SetActive(true);
        foreach (TaskMapItem temp in worldData.mapList)
        {
            var newitem = PrefabHelper.InstantiatePrefab(mapItem.gameObject, mapAnchor.gameObject);
            var cog = newitem.GetComponent<MapItemCog>();
            // Only the map equal to the one passed on open gets the opening effect; a null
            // nowOpenTaskMap gives no effect to any item.
            cog.SetInfo(temp, nowOpenTaskMap == null ? false : nowOpenTaskMap == temp);
            itemlist.Add(cog);
        }
        mapItem.gameObject.SetActive(false);
    }
    protected override void OnDisable()
    {
        // Items are destroyed on every disable and rebuilt by Refresh on every enable.
        DestroyItem();
        base.OnDisable();
    }

    void DestroyItem()
    {
        foreach (var temp in itemlist)
        {
            Object.Destroy(temp.gameObject);
        }
        itemlist.Clear();
    }

    protected override void OnTryOpen(object[] objs, UIBase.opencallback callback)
    {
        // The base open, and so the callback, runs only after copy data, task data and the
        // background are all loaded. If either data load reports failure, the base open is not
        // called.
        CheckLoadUserCopy((loadok2) =>
        {
            if (loadok2)
            {
                // objs[0] may carry the TaskMapItem whose opening effect should play.
                nowOpenTaskMap = objs[0] == null ? null : objs[0] as TaskMapItem;
                //当前没有加载任务地图
                if (!Global.GetInstance().usertask.loadok)
                {
                    worldData = Global.GetInstance().worldInfoData.FirstWorld();
                    Global.GetInstance().usertask.LoadUserTask( MonoMainScene.mono, (loadok) =>
                    {
                        if (loadok)
                        {
                            worldBG.LoadDynamicSprite(worldData.BG, MonoMainScene.mono, () =>
                            {
                                base.OnTryOpen(objs, callback);
                            });
                        }
                    });
                }
                else
                {
                    worldData = Global.GetInstance().worldInfoData.FirstWorld();
                    worldBG.LoadDynamicSprite(worldData.BG, MonoMainScene.mono, () =>
                    {
                        base.OnTryOpen(objs, callback);
                    });  
                }
            }
        }); 
    }

    void CheckLoadUserCopy(OnFinish onFinish)
    {
        // A null selectchapter triggers a load of the user's copy data; otherwise the check
        // completes at once with true.
        if (Global.GetInstance().usercopy.selectchapter == null)
        {
            Global.GetInstance().usercopy.LoadUserCopy(MonoMainScene.mono, (loadok) =>
            {
                onFinish(loadok);
            });
        }
        else
        {
            onFinish(true);
        }
    }

    /// <summary>
    /// 设置显示
    /// </summary>
    /// <param name="bshow"></param>
    public override void SetShow(bool bshow)
    {
        // No show flag is kept here, so every call is passed on to AddSetActive.
        MonoMainScene.AddSetActive(this.gameObject, bshow);
    }

    void ResetPos()
    {
        panel_bg.baseClipRegion = new Vector4(2, 0, 640.0f / Config.NowScale, 1136);
        scrollView.relativePositionOnReset.x = 0;

        TaskInfo maintask = Global.GetInstance().usertask.GetMainTask();
        if (maintask != null)
        {
            NPCItem nownpc = maintask.GetNowNpc();
            if (nownpc != null)
            {
                TaskMapItem npcmap = Global.GetInstance().worldInfoData.FindMap(nownpc.MapID);
                if (npcmap != null)
                {
                    // This uses the same scroll formula as the town map, without the 0.05 offset
                    // or the cap. For example, an NPC map at x 800 on a 1600-wide background gives
                    // 480 / 960 = 0.5.
                    scrollView.relativePositionOnReset.x = npcmap.Pos.x < 320 ? 0 : (npcmap.Pos.x - 320f) / (worldBG.nowSprite.width - 640);
                }
            }
        }
        scrollView.ResetPosition();
    }

    public MapItemCog GetMapBtn(int id)
    {
        foreach (var btncom in itemlist)
        {
            // Returns the first spawned item with this map ID, or null if there is none. Items
            // that hid themselves in Refresh are still in itemlist and can be returned.
            if (btncom.mapData.ID == id)
            {
                return btncom;
            }
        }
        return null;
    }

}
