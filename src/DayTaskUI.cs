/*
 * Lists the player's unclaimed daily activity items and active tasks in pages, sorted so claimable
 * entries come first, and handles claiming their rewards. Opening resets to the first page and
 * collects daily items from the cached or freshly loaded activity data. It then requests the task
 * list, filters it, and only after that refreshes and continues the base open. Claiming sends the
 * matching request and shows the reward window and any level-up sequence. After a timer delay it
 * redraws the list and forces the new-state markers to recount. Subclasses that set isDayTaskUI to
 * false skip all loading.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class DayTaskUI : UIList
{
    public UILabel taskCount;
    public UIGrid listShowGrid;
    public DayTaskItemCog showItem;
    public UIBaseTab tab;
    public GameObject newStateShow;
    public GameObject openInfo;

    /// <summary>
    /// A mixed list of DayActiveItem and TaskInfo entries; it is the single source that Refresh
    /// sorts and pages.
    /// </summary>
    protected List<IDayActive> _dayActiveList = new List<IDayActive>();
    List<DayTaskItemCog> _taskshowlist = new List<DayTaskItemCog>();

    /// <summary>
    /// When false, OnTryOpen skips loading entirely and the level hint in Refresh stays hidden.
    /// </summary>
    protected bool isDayTaskUI = true;

    protected override void OnEnable()
    {
        base.OnEnable();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
    }

    void OnRefreshState(object obj)
    {
        newStateShow.SetActive(NewStateMgr.GetInstance().HasNewState(E_NewState_Type.DayReward));
    }

    /// <summary>
    /// Sorting happens before paging, so claimable entries fill the first page.
    /// </summary>
    public void Refresh()
    {
        _dayActiveList.Sort(SortDayTask);
        RefreshShowList();
        taskCount.text = _dayActiveList.Count.ToString();
        // The hint shows only for this UI, below level 20, and when nothing is listed.
        openInfo.SetActive(isDayTaskUI && Global.GetInstance().user.lv < 20 && _dayActiveList.Count == 0);
    }

    protected override void RefreshShowList()
    {
        RefreshMaxPage(_dayActiveList.Count);
        DestroyItem();
        if (_dayActiveList == null)
        {
            return;
        }
        showItem.gameObject.SetActive(true);
        // Covers entries from index to index + Global.MAX_PAGE_SHOW - 1, stopping early at the end
        // of the list. Old rows were already destroyed, so the page is rebuilt from scratch on
        // every call.
        int index = curPage * Global.MAX_PAGE_SHOW;
        int maxshow = index + Global.MAX_PAGE_SHOW;
        int j = index;
        while (j < maxshow)
        {
            if (j >= _dayActiveList.Count)
            {
                break;
            }
            IDayActive dayactive = _dayActiveList[j];
            GameObject _obj = PrefabHelper.InstantiatePrefab(showItem.gameObject, listShowGrid.gameObject);
            // The absolute list index, not the position on the page, is what BeginMove receives.
            SetItem(_obj, j, dayactive);

            j++;
        }
        showItem.gameObject.SetActive(false);
        listShowGrid.repositionNow = true;
    }

    public override void DestroyItem()
    {
        foreach (DayTaskItemCog cog in _taskshowlist)
        {
            // DelThis destroys each row's object, so the tracking list is cleared afterwards.
            cog.DelThis();
        }
        _taskshowlist.Clear();
    }

    void SetItem(GameObject obj, int i, IDayActive dayactive)
    {
        DayTaskItemCog cog = obj.GetComponent<DayTaskItemCog>();
        cog.BeginMove(i);
        cog.SetInfo(dayactive);
        _taskshowlist.Add(cog);
    }

    /// <summary>
    /// The loading overlay opens before the request and closes in the reply. The level is captured
    /// first so that a level-up can be detected by comparing it with the level read after a
    /// successful reply.
    /// </summary>
    public virtual void OnGetReward(IDayActive dayactive)
    {
        UIAlter.Open();
        int OldLV = Global.GetInstance().user.lv;
        if (dayactive is TaskInfo)
        {
            TaskInfo task = dayactive as TaskInfo;
            NetManager.GetTaskReward(MonoMainScene.mono, task.ID,
               (receive) =>
               {
                   UIAlter.Close();
                   if (receive.isComplate)
                   {
                       int LV = Global.GetInstance().user.lv;
                       // Once the reward window is dismissed, a level-up triggers loading and
                       // showing the level-up screen. After that the main UI closes and newly
                       // opened functions are announced.
                       MonoMainScene.RewardUI.AddItems(receive.body.listData, () => 
                       {
                           if (LV > OldLV)
                           {
                               UIAlter.Open();
                               InfoUIHelper.LoadLvUp(() =>
                               {
                                   UIAlter.Close();
                                   InfoUIHelper.ShowLvUp(() =>
                                   {
                                       MonoMainScene.GetNowScene<GameMainScene>().CloseMainUI();
                                       //新功能开启提示
                                       InfoUIHelper.HasOpenFun();
                                   });
                               });
                           }
                       });
                       // A claimed task leaves the list at once. The redraw waits for the GTimer
                       // delay of 600, after which the DayTask new-state count is decremented and
                       // the markers are recomputed.
                       _dayActiveList.Remove(task);
                       GTimer.AddTimer(MonoMainScene.mono, 600, (obj) =>
                      {
                          NewStateMgr.GetInstance().stateItem.DayTask--;
                          Refresh();
                          NewStateMgr.GetInstance().ForceRefresh();
                      });
                   }
               });
        }
        else if (dayactive is DayActiveItem)
        {
            DayActiveItem item = dayactive as DayActiveItem;
            NetManager.GetDayActiveItem(MonoMainScene.mono, item.ID, (receive) =>
            {
                UIAlter.Close();
                if (receive.isComplate)
                {
                    int LV = Global.GetInstance().user.lv;
                    MonoMainScene.RewardUI.AddItems(receive.body.listData, () =>
                    {
                        if (LV > OldLV)
                        {
                            UIAlter.Open();
                            InfoUIHelper.LoadLvUp(() =>
                            {
                                UIAlter.Close();
                                InfoUIHelper.ShowLvUp(() =>
                                {
                                    MonoMainScene.GetNowScene<GameMainScene>().CloseMainUI();
                                    //新功能开启提示
                                    InfoUIHelper.HasOpenFun();
                                });
                            });
                        }
                    });
                    // Daily items stay in the list; they are only marked with State 1 and
                    // re-sorted on the delayed refresh.
                    item.State = 1;
                    GTimer.AddTimer(MonoMainScene.mono, 600, (obj) =>
                    {
                        Refresh();
                        NewStateMgr.GetInstance().ForceRefresh(MonoMainScene.mono);
                    });
                    
                }
            });
        }

    }

    void OnGetRewardUI()
    {

    }

    protected override void OnTryOpen(object[] objs, opencallback callback)
    {
        curPage = 0;
        // Views that disable isDayTaskUI open without loading, though the page is still reset to
        // 0.
        if (!isDayTaskUI)
        {
            base.OnTryOpen(objs, callback);
            return;
        }
        // The list is rebuilt from nothing on every open, with daily items added first.
        _dayActiveList.Clear();
        GetDayActive((getok) =>
        {
            if (getok)
            {
                // Tasks are requested only when daily items loaded. If either load fails,
                // base.OnTryOpen is not called and the callback is not passed on.
                NetManager.GetActiveTask(MonoMainScene.mono,
                    (receive) =>
                    {
                        if (receive.isComplate)
                        {
                            List<TaskInfo> taskinfoitem = JsonListBase<TaskInfo>.Deserializes(receive.body.listData);
                            foreach (TaskInfo item in taskinfoitem)
                            {
                                // Share-linked tasks are left out when sharing is disabled. On the
                                // WP platform, or when HasAndroid5 is set, no task is added at
                                // all.
                                if (!Global.GetInstance().serverInfo.CanShare && item.TaskData.taskLinkDlg == NeedOpenDlg.ShareUI)
                                {
                                    //禁用分享功能
                                }
                                else if (Global.platform == SysPlatform.WP || Global.HasAndroid5)
                                {
                                }
                                else
                                {
                                    _dayActiveList.Add(item);
                                }
                            }
                            // Refresh runs before the base open, so the first page is built by the
                            // time the window appears.
                            Refresh();
                            base.OnTryOpen(objs, callback);
                        }
                    });
            }
        });
    }
    /// <summary>
    /// Adds every daily item not yet claimed to _dayActiveList, then reports to onfinish. The
    /// activity data is loaded first only when the cached list is null or empty. When that load
    /// fails, nothing is added and onfinish receives false.
    /// </summary>
    void GetDayActive(OnFinish onfinish)
    {
        if (Global.GetInstance().userDayActive.activeList == null || Global.GetInstance().userDayActive.activeList.Count == 0)
        {
            Global.GetInstance().userDayActive.LoadData(MonoMainScene.mono, (loadok) =>
            {
                if (loadok)
                {
                    foreach (DayActiveItem item in Global.GetInstance().userDayActive.activeList)
                    {
                        if (item.GetState() != DayActiveState.Geted)
                        {
                            _dayActiveList.Add(item);
                        }
                    }
                }
                onfinish(loadok);
            });
        }
        else
        {
            foreach (DayActiveItem item in Global.GetInstance().userDayActive.activeList)
            {
                if (item.GetState() != DayActiveState.Geted)
                {
                    _dayActiveList.Add(item);
                }
            }
            onfinish(true);
        }


    }

    /// <summary>
    /// Orders claimable entries first, then DayRewardItem entries before TaskInfo ones, then by
    /// ascending ID. Example: a claimable task with ID 9 sorts before an unclaimable DayRewardItem
    /// with ID 1, because the state test comes first.
    /// </summary>
    static int SortDayTask(IDayActive a1, IDayActive a2)
    {
        if (a1.GetState() == DayActiveState.CanGet  && a2.GetState() != DayActiveState.CanGet)
        {
            return -1;
        }
        if (a2.GetState() == DayActiveState.CanGet && a1.GetState() != DayActiveState.CanGet)
        {
            return 1;
        }
        if (a1 is DayRewardItem && a2 is TaskInfo)
        {
            return -1;
        }
        if (a2 is DayRewardItem && a1 is TaskInfo)
        {
            return 1;
        }
        if (a1.GetID() < a2.GetID())
        {
            return -1;
        }
        if (a2.GetID() < a1.GetID())
        {
            return 1;
        }
        return 0;
    }
}
