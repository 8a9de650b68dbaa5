/*
 * Hosts the boss-challenge tabs. OnTryOpen fetches StarVsBossMgr's info, shows the team-sort
 * button only for the player's own star, and opens the default tab before finishing. While enabled
 * it follows Event_NewStateUpdate to toggle the new marker. The reward button fills item slots
 * from the info's RewardItems before showing the reward message.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class StarVsBossUI : UITabControl
{
    public UIGrid itemGrid;
    public List<UICardICO> itemList;
    public GameObject teamSortClick;
    public GuildTeamSortUI uiTeamSort;
    public NowFightUI nowFightUI;
    public GameObject btnReward;
    public GameObject newStateShow;
    public UIMessage uiReward;
    private StarVsBossInfo _info;

    protected override void Awake()
    {
        base.Awake();
        UIEventListener.Get(teamSortClick).onClick = OnSort;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Added on enable and removed on disable, so the handler isn't left registered while the
        // panel is hidden.
        Global.GetInstance().Event_NewStateUpdate.add(OnRefreshState);
        Refresh();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        Global.GetInstance().Event_NewStateUpdate.remove(OnRefreshState);
    }

    private void OnRefreshState(object obj)
    {
        newStateShow.SetActive(NewStateMgr.GetInstance().HasNewState(E_NewState_Type.GuildSuperBoss));
    }

    private void OnSort(GameObject obj)
    {
        // Sorting requires the challenge to have started and the star to be the player's own.
        if (_info.State == StarVsBossState.NoStart)
        {
            UIAlter.ShowInfo("诛魔大会尚未开启");
        }
        else if (!_info.IsMe)
        {
            UIAlter.ShowInfo("圣杯组冠军明星才能挑战BOSS");
        }
        else
        {
            uiTeamSort.TryOpen((new object[1]), ui => ui.SetShow(true));
        }
    }

    private void Refresh()
    {
        newStateShow.SetActive(NewStateMgr.GetInstance().HasNewState(E_NewState_Type.GuildSuperBoss));
        RefreshInfo();
    }

    private void RefreshReward()
    {
        // Slots beyond RewardItems.Count are hidden.
        for (int index = 0; index < itemList.Count; ++index)
        {
            if (index < _info.RewardItems.Count)
            {
                itemList[index].SetShow(true);
                BagItem rewardItem = _info.RewardItems[index];
                itemList[index].Load(rewardItem);
            }
            else
            {
                itemList[index].SetShow(false);
            }
        }
    }

    protected override void OnTryOpen(object[] objs, opencallback callback)
    {
        // The handler is reassigned on each open, replacing the previous one rather than stacking.
        // An empty reward list is treated as the event not having started.
        UIEventListener.Get(btnReward).onClick = go =>
        {
            if (_info.RewardItems.Count == 0)
                UIAlter.ShowInfo("诛魔大会尚未开启");
            else
            {
                RefreshReward();
                uiReward.Load(string.Empty, () => { uiReward.Close(); });
            }
        };
        StarVsBossMgr.LoadVsInfo(isok =>
        {
            // On a failed load or missing info, the base open, and so the callback, is never
            // reached.
            if (!isok || StarVsBossMgr.bossInfo == null)
                return;
            _info = StarVsBossMgr.bossInfo;
            if (_info.IsMe)
                teamSortClick.SetActive(true);
            else
                teamSortClick.SetActive(false);
            ShowDefTab(() => base.OnTryOpen(objs, callback));
        });
    }

    private void RefreshInfo()
    {
    }
}
