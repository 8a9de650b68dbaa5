/*
 * Drives the arena tutorial steps. Refresh asks CheckCondition whether the current step may show,
 * then either closes the guide overlay or loads it: step 100010 is pinned to the town-map arena
 * button and every other step loads unpinned. CheckCondition gates on the step's open level and on
 * blocking screens before matching the step's Condition text, and falls back to BaseGuide for
 * unknown text.
 */
using UnityEngine;
using System.Collections.Generic;

public class ArenaGuide : BaseGuide {
	public ArenaGuide (int guideid, int nowid)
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
			case 100010:
				// If the town map is not open, there is no button to anchor to, so the overlay is
				// closed instead of shown without a target.
				townmapui = UIBaseMgr.GetInstance ().GetUI ("TownMapUI") as TownMapUI;
				if (townmapui != null) {
					MonoMainScene.GuideUI.Load (guideItem, townmapui.GetTownBtn (TownMapItemType.xiandouchang));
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
		{"仙斗场功能已开启", 10},{"仙斗场界面已打开", 20}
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
		case "仙斗场功能已开启":
			if (!Global.GetInstance ().user.IsOpenFun (OpenFunType.Arena)) {
				return false;
			}
			if(UIBaseMgr.GetInstance().UIIsOpen("CopyChapterMapUI")){
				return false;
			}
			return UIBaseMgr.GetInstance().UIIsOpen("TownMapUI");
		case "仙斗场界面已打开":
			return Global.GetInstance ().gamewindowstate == GameWindowState.Arena;
		default:
			return base.CheckCondition ();
		}
	}
}
