/*
 * Drives the tower tutorial steps in the same shape as the arena guide. Refresh closes the overlay
 * when the step sleeps or its condition fails, pins step 110010 to the town-map tower button, and
 * loads the overlay without a target for other steps. CheckCondition applies the level and
 * blocking-screen gates, then checks the Condition text and defers unknown text to BaseGuide.
 */
using UnityEngine;
using System.Collections.Generic;

public class BabelGuide : BaseGuide {
	public BabelGuide (int guideid, int nowid)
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
		TownMapUI townmapui;
		switch (NowID) {
		case 110010:
			townmapui = UIBaseMgr.GetInstance ().GetUI ("TownMapUI") as TownMapUI;
			if (townmapui != null) {
				MonoMainScene.GuideUI.Load (guideItem, townmapui.GetTownBtn (TownMapItemType.tongtianta));
			} else {
				MonoMainScene.GuideUI.CloseGuide (guideItem);
			}
			break;
		default:
			MonoMainScene.GuideUI.Load (guideItem);
			break;
		}
	}
	
	private static Dictionary<string, int> dic = new Dictionary<string, int> () {
		{"通天塔功能已开启", 10},{"通天塔界面已打开", 20}
	};
	
	
	public override bool CheckCondition ()
	{
		if (!IsOpenLv (Global.GetInstance ().user.lv)) {
			return false;
		}
		if(UIBaseMgr.GetInstance().UIIsOpen("DayRewardUI")){
			return false;
		}
		if (UIOpenFun.sOpening) {
			return false;
		}
		if(UIBaseMgr.GetInstance().UIIsOpen("UIRaidAccout")){
			return false;
		}
		if (string.IsNullOrEmpty (guideItem.Condition)) {
			return true;
		}
		switch (guideItem.Condition) {
		// This condition holds only when the function is unlocked, the chapter map is closed and
		// the town map is open, so the step waits until the player is back on the town screen.
		case "通天塔功能已开启":
			if (!Global.GetInstance ().user.IsOpenFun (OpenFunType.Babel)) {
				return false;
			}
			if(UIBaseMgr.GetInstance().UIIsOpen("CopyChapterMapUI")){
				return false;
			}
			return UIBaseMgr.GetInstance().UIIsOpen("TownMapUI");
		case "通天塔界面已打开":
			return Global.GetInstance ().gamewindowstate == GameWindowState.Babel;
		default:
			return base.CheckCondition ();
		}
	}
}
