/*
 * Shows the achievement task list on top of the day-task panel. Opening fetches the list from the
 * server before the base open runs. Claiming a reward requests it, shows the granted items,
 * fetches the whole list again, then refreshes the view and the badge counters.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchievementsUI : DayTaskUI
{
	protected override void Awake()
	{
        // Set before base.Awake so the base class already sees this panel as the achievement
        // variant while it initialises.
        isDayTaskUI = false;
		base.Awake();
	}


    public override void OnGetReward(IDayActive dayactive)
    {
        TaskInfo data = dayactive as TaskInfo;

        NetManager.GetTaskReward(MonoMainScene.mono, data.ID, (NetReceive receive) =>
        {
            // If the reward request fails, nothing further runs here.
            if (receive.isComplate)
            {
                MonoMainScene.RewardUI.AddItems(receive.body.listData);
                // The list is fetched again rather than patching one entry, so any state the
                // server changed after the claim is picked up.
                NetManager.GetAchievements(MonoMainScene.mono, (NetReceive receive2) =>
                {
                    // Closes the loading alert whether or not the second fetch succeeded.
                    UIAlter.Close();
                    if (receive2.isComplate)
                    {
                        _dayActiveList.Clear();
                        List<TaskInfo> tmpList = JsonListBase<TaskInfo>.Deserializes(receive2.body.listData);

                        foreach (var t in tmpList)
                        {
                            _dayActiveList.Add(t);
                        }

                        // One claimable achievement fewer for the badge count; ForceRefresh then
                        // pushes the new counters out.
                        NewStateMgr.GetInstance().stateItem.HonorTask--;
                        Refresh();
                        NewStateMgr.GetInstance().ForceRefresh();
                    }
                });

            }
        });
    }
	/// <summary>
	/// 数据初始化
	/// </summary>
	/// <param name="objs">Objs.</param>
	protected override void OnTryOpen(object[] objs, opencallback callback)
	{
        curPage = 0;
        _dayActiveList.Clear();
        NetManager.GetAchievements(MonoMainScene.mono, (NetReceive receive) =>
        {
            if (receive.isComplate)
            {
                List<TaskInfo> tmpList = JsonListBase<TaskInfo>.Deserializes(receive.body.listData);

                foreach (var t in tmpList)
                {
                    _dayActiveList.Add(t);
                }
                Refresh();
                // The base open runs only after the data has arrived and been rendered; after a
                // failed request the panel is not opened by this code.
                base.OnTryOpen(objs, callback);
            }
        });
	}
}
