// 包含游戏新手专用接口
public class NewGameHelper
{
    /// <summary>
    /// True from level 3 up.
    /// </summary>
    public static bool IsShowTaskReward()
    {
        User user = Global.GetInstance().user;
        return (user.lv > 2);
    }

	public static bool CanOpenTeam()
	{
		// Above level 4 always allowed; below that only with no main task or a main task in the
		// Now state.
		if (Global.GetInstance().user.lv > 4)
			return true;
		else
		{
			TaskInfo plotTaskInfo = Global.GetInstance().usertask.GetMainTask();
			// 如果没有跑任务也跑返回true
			return (plotTaskInfo == null || plotTaskInfo.State == TaskState.Now);
		}
	}

    // 能否购买神装商品
    public static bool CanBuyShopItem2()
    {
        if (Global.GetInstance().user.lv > 5)
            return true;
        else
        {
            // Up to level 5 the purchase is blocked only while the GM guide exists and is neither
            // over nor sleeping; for example, level 3 with the guide running gives false.
            BaseGuide guideGM = GuideMgr.GetInstance().GetGuide((int)E_GuideType.GM);

            // 如果没有引导过售卖随机装备
            if (guideGM == null)
                return true;

            // 如果售卖随机装备引导不是当前引导
            if (guideGM.IsOver || guideGM.IsSleep)
                return true;
        }

        return false;
    }

	public static bool CanBuyShopItem()
	{
		if (Global.GetInstance().user.lv > 5)
			return true;
		else
		{
			// Same rule as CanBuyShopItem2, but gated on the CommonPurchase guide.
			BaseGuide guideGM = GuideMgr.GetInstance().GetGuide((int)E_GuideType.CommonPurchase);

			// 如果没有引导过购买通用礼包
			if (guideGM == null)
				return true;

			// 如果售卖通用礼包引导不是当前引导
			if (guideGM.IsOver || guideGM.IsSleep)
				return true;
		}

		return false;
	}

    // 关卡争霸赛锁定进入任务地图
    public static bool IsLockToTaskMap()
    {
        // True means locked, so the level test is inverted relative to the other checks.
        if (Global.GetInstance().user.lv > 5)
            return false;
        else
        {
            // Unlike the other checks, a missing GM guide locks the map here. The node 10127 test
            // comes before the over/sleep test, so on the task map at that node the result depends
            // only on CheckCondition.
            BaseGuide guideGM = GuideMgr.GetInstance().GetGuide((int)E_GuideType.GM);

            // 如果没有引导过关卡争霸赛
            if (guideGM == null)
                return true;

            // 如果关卡争霸赛引导没有结束
            if (guideGM.NowID == 10127 && Global.GetInstance().gamewindowstate == GameWindowState.TaskMap)
                return !guideGM.CheckCondition();

            // 如果关卡争霸赛引导不是当前引导
            if (guideGM.IsOver || guideGM.IsSleep || guideGM.NowID > 10127)
                return false;

            // Reaching here means the level is at most 5 and the guide is still running at or
            // before node 10127, so the result is true.
            return (Global.GetInstance().user.lv < 6);
        }
    }

    // 允许进入世界地图
    public static bool CanShowWorldMap()
    {
        if (Global.GetInstance().user.lv > 4)
            return true;
        else
        {
            // At level 4 or below, the world map opens once the GM guide has passed node 10127,
            // there is no main task, or the main task ID exceeds 500070.
            BaseGuide guideGM = GuideMgr.GetInstance().GetGuide((int)E_GuideType.GM);

            // 如果没有引导任务的话
            if (guideGM == null)
                return true;

            // 关卡争霸赛引导只会出现在唯一的一个节点上
            if (guideGM.NowID > 10127)
                return true;

            TaskInfo plotTaskInfo = Global.GetInstance().usertask.GetMainTask();

            // 如果没有主线任务
            if (plotTaskInfo == null)
                return true;

            return (plotTaskInfo.TaskID > 500070);
        }
    }

    // 允许进入任务地图或者行会地图
    public static bool CanChangeWindowState()
    {
        if (Global.GetInstance().user.lv > 5)
            return true;
        else
        {
            // Unlike CanShowWorldMap, the guide sitting exactly at node 10127 allows the change,
            // and being past it does not by itself.
            BaseGuide guideGM = GuideMgr.GetInstance().GetGuide((int)E_GuideType.GM);

            // 如果没有引导任务的话
            if (guideGM == null)
                return true;

            // 关卡争霸赛引导的节点
            if (guideGM.NowID == 10127)
                return true;

            TaskInfo plotTaskInfo = Global.GetInstance().usertask.GetMainTask();

            // 如果没有主线任务
            if (plotTaskInfo == null)
                return true;

            // The threshold here is 500060, lower than the world map's 500070.
            return (plotTaskInfo.TaskID > 500060);
        }
    }

    public static bool NeedSkipTeamSort()
    {
        if (Global.GetInstance().user.lv > 4)
            return false;
        else
        {
            TaskInfo plotTaskInfo = Global.GetInstance().usertask.GetMainTask();
            // Skips only at level 4 or below with an active main task whose ID is under 500040; no
            // main task means no skip.
            return (plotTaskInfo != null && plotTaskInfo.TaskID < 500040);
        }
    }


	// 是否允许测试加点
	public static bool CanOnMoreReset()
	{
		if(Global.GetInstance().user.lv > 33)
		{
			return true;
		}
		else
		{
			// Above level 33 always; otherwise only when the FocusBuy guide is absent, sleeping or
			// finished.
			BaseGuide guideGM = GuideMgr.GetInstance().GetGuide((int)E_GuideType.FocusBuy);
			return guideGM == null || guideGM.IsSleep || guideGM.IsOver;
		}
	}

	// 是否允许自动提升装备等级
	public static bool CanOnAutoEquipLv()
	{
		if(Global.GetInstance().user.lv > 15)
		{
			return true;
		}
		else
		{
			TaskInfo taskInfo = Global.GetInstance().usertask.GetMainTask();
			// Level above 15, no main task, or a main task past 501140.
			return taskInfo == null || taskInfo.TaskID > 501140;
		}
	}
    //关卡争霸等级小于等于5不让打判定副本之后自动进入下一副本
    public static bool CanAutoChangeTaskMap()
    {
        // Level gate only; guide progress is not consulted.
        return (Global.GetInstance().user.lv > 5);
    }
}
