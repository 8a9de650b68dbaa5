/*
 * Drives the daily reward tutorial. Refresh closes the overlay when the step sleeps or its
 * condition fails. It then points step 20010 at the first reward entry and step 20020 at the close
 * button of the daily reward screen, closing the overlay if that screen is missing. CheckCondition
 * needs only the open level and, for its one named condition, an open daily reward screen.
 */
using UnityEngine;
using System.Collections.Generic;

public class DayRewardGuide : BaseGuide {
	public DayRewardGuide (int guideid, int nowid)
	{
		GuideID = guideid;
		NowID = nowid;
	}
	
	public override void Refresh ()
	{
		if (IsSleep || !CheckCondition ()) {
			MonoMainScene.GuideUI.CloseGuide (guideItem);
			return;
		}
		
		switch (NowID) {
		case 20010:
			DayRewardUI rewardui = UIBaseMgr.GetInstance().GetUI("DayRewardUI") as DayRewardUI;
			if(rewardui!=null){
				MonoMainScene.GuideUI.Load(guideItem,rewardui.GetFirstReward().gameObject);
			} else {
				MonoMainScene.GuideUI.CloseGuide(guideItem);
			}
			break;
		case 20020:
			DayRewardUI cpmapui = UIBaseMgr.GetInstance().GetUI("DayRewardUI") as DayRewardUI;
			if(cpmapui!=null){
				MonoMainScene.GuideUI.Load(guideItem,cpmapui.closeBtn);
			} else {
				MonoMainScene.GuideUI.CloseGuide(guideItem);
			}
			break;
		default:
			MonoMainScene.GuideUI.Load(guideItem);
			break;
		}
	}
	
	private static Dictionary<string, int> dic = new Dictionary<string, int> () {
		{"签到界面已打开", 10}
	};
	
	
	public override bool CheckCondition ()
	{
		if (!IsOpenLv (Global.GetInstance ().user.lv)) {
			return false;
		}
		if (string.IsNullOrEmpty (guideItem.Condition)) {
			return true;
		}
		switch (guideItem.Condition) {
		case "签到界面已打开":
			return UIBaseMgr.GetInstance().UIIsOpen("DayRewardUI");
		default:
			return base.CheckCondition ();
		}
	}
}
