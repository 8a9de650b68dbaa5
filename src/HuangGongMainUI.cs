/*
 * Hosts tabs for daily and honor tasks and keeps a new-state marker on each tab in step with
 * NewStateMgr. While enabled it subscribes to the new-state update event. It refreshes both
 * markers on enable, on every tab switch and on each event. On disable it first forces a state
 * recount, then unsubscribes. Opening shows the default tab and only then continues the base open.
 */
using UnityEngine;

public class HuangGongMainUI : UITabControl
{
    public GameObject dayTaskNewStateShow;
    public GameObject honorTaskNewStateShow;
    protected override void OnEnable()
    {
        base.OnEnable();
        Global.GetInstance().Event_NewStateUpdate.add(OnRefreshState);
        dayTaskNewStateShow.SetActive(NewStateMgr.GetInstance().HasNewState(E_NewState_Type.DayTask));
        honorTaskNewStateShow.SetActive(NewStateMgr.GetInstance().HasNewState(E_NewState_Type.HonorTask));
    }

    protected override void OnDisable()
    {
        NewStateMgr.GetInstance().ForceRefresh(MonoMainScene.mono);
        base.OnDisable();
        Global.GetInstance().Event_NewStateUpdate.remove(OnRefreshState);
    }

    public override void OnTabEnable(UIBaseTab tab)
    {
        dayTaskNewStateShow.SetActive(NewStateMgr.GetInstance().HasNewState(E_NewState_Type.DayTask));
        honorTaskNewStateShow.SetActive(NewStateMgr.GetInstance().HasNewState(E_NewState_Type.HonorTask));
        base.OnTabEnable(tab);
    }

    public void OnRefreshState(object obj)
    {
        dayTaskNewStateShow.SetActive(NewStateMgr.GetInstance().HasNewState(E_NewState_Type.DayTask));
        honorTaskNewStateShow.SetActive(NewStateMgr.GetInstance().HasNewState(E_NewState_Type.HonorTask));
    }

    protected override void OnTryOpen(object[] objs, opencallback callback)
    {
        ShowDefTab(() =>
        {
            base.OnTryOpen(objs, callback);
        });
    }

}
