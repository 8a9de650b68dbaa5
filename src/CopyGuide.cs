/*
 * Drives the dungeon tutorial through the world map, chapter, level, helper and formation screens.
 * Refresh closes the overlay when the step sleeps or fails CheckCondition. Known steps are pinned
 * to a control found on the named screen, and the overlay closes when that screen is missing.
 * CheckCondition blocks on level, the daily reward and task talk screens and the talkLvUp flag,
 * then matches the step's Condition text and defers unknown text to BaseGuide.
 */
using UnityEngine;
using System.Collections.Generic;

public class CopyGuide : BaseGuide {
	public CopyGuide (int guideid, int nowid)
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
		case 50007:
			WorldMapUI worldui = UIBaseMgr.GetInstance().GetUI("WorldMapUI") as WorldMapUI;
			if(worldui!=null){
				MonoMainScene.GuideUI.Load(guideItem,worldui.backClick);
			} else {
				MonoMainScene.GuideUI.CloseGuide(guideItem);
			}
			break;
		case 50015:
			GameMainBaseUI gamebaseui = UIBaseMgr.GetInstance().GetUI("GameMainBaseUI") as GameMainBaseUI;
			if(gamebaseui!=null){
				MonoMainScene.GuideUI.Load(guideItem,gamebaseui.mainbtn.copyBtn);
			} else {
				MonoMainScene.GuideUI.CloseGuide(guideItem);
			}
			break;
		case 50020://副本界面 引导到 江州副本 按钮
			CopyChapterMapUI chapteruimap = UIBaseMgr.GetInstance().GetUI("CopyChapterMapUI") as CopyChapterMapUI;
			if(chapteruimap!=null){
				// Anchors to chapter 11's entry on the chapter map, the same chapter the map
				// condition below checks.
				MonoMainScene.GuideUI.Load(guideItem,chapteruimap.GetCopyClick(11).gameObject);
			} else {
				MonoMainScene.GuideUI.CloseGuide(guideItem);
			}
			break;
		case 50030:
			CopyMapUI mapui = UIBaseMgr.GetInstance().GetUI("CopyMapUI") as CopyMapUI;
			if(mapui!=null){
				// A locked level 1101 closes the overlay and returns, so the player is never
				// pointed at a level that cannot be entered.
				CopyLevelClickCog levelclickcog = mapui.GetCopyLevel(1101);
				if(levelclickcog.levelstate == CopyLevelStateType.@lock){
					MonoMainScene.GuideUI.CloseGuide(guideItem);
					return;
				}
				MonoMainScene.GuideUI.Load(guideItem,levelclickcog.copylevelicon.gameObject);
			} else {
				MonoMainScene.GuideUI.CloseGuide(guideItem);
			}
			break;
		case 50045:
			CopyLevelInfoUI copylevelui = UIBaseMgr.GetInstance().GetUI("CopyLevelInfoUI") as CopyLevelInfoUI;
			if(copylevelui!=null){
				MonoMainScene.GuideUI.Load(guideItem,copylevelui.fightBtn);
			} else {
				MonoMainScene.GuideUI.CloseGuide(guideItem);
			}
			break;
		case 50050:
			TeamSortSelectHelperUI sortselectui = UIBaseMgr.GetInstance().GetUI("TeamSortSelectHelperUI") as TeamSortSelectHelperUI;
			if(sortselectui!=null){
				// The first helper in the helper selection list is highlighted, whichever one it
				// is.
				MonoMainScene.GuideUI.Load(guideItem,sortselectui.GetFirstHelper().gameObject);
			} else {
				MonoMainScene.GuideUI.CloseGuide(guideItem);
			}
			break;
		case 50060:
			TeamSortUI sortui = UIBaseMgr.GetInstance().GetUI("TeamSortUI") as TeamSortUI;
			if(sortui!=null){
				MonoMainScene.GuideUI.Load(guideItem,sortui.clickFight);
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
		{"江州副本激活时", 10},{"副本界面已打开", 20},{"江州副本已打开", 30},{"[C1101]关卡界面已打开", 40},
		{"选择战友界面已打开", 50},{"阵法界面已打开", 60},{"在剧情场景中", 70},{"世界地图已开启", 80}
	};
	
	
	public override bool CheckCondition ()
	{
		if (!IsOpenLv (Global.GetInstance ().user.lv)) {
			return false;
		}
		// Talk dialogs and the talkLvUp flag suppress every dungeon step, on top of the daily
		// reward screen.
		if(UIBaseMgr.GetInstance().UIIsOpen("DayRewardUI") || UIBaseMgr.GetInstance().UIIsOpen("TaskTalkUI") || Global.GetInstance ().talkLvUp){
			return false;
		}
		if (string.IsNullOrEmpty (guideItem.Condition)) {
			return true;
		}
		switch (guideItem.Condition) {
		case "江州副本激活时":
			// The first condition needs a selected chapter in the player's copy data as well as an
			// open town map.
			if(Global.GetInstance ().usercopy.selectchapter==null){
				return false;
			}
			return UIBaseMgr.GetInstance().UIIsOpen("TownMapUI");
		case "副本界面已打开":
			CopyChapterMainUI cpmainui = UIBaseMgr.GetInstance().GetUI ("CopyChapterMainUI") as CopyChapterMainUI;
			if(cpmainui==null){
				return false;
			}
			// The chapter main screen must be on its first tab; other tabs fail the step.
			return cpmainui.nowTabIdx==0;
		case "江州副本已打开":
			// These two cases check that map 11 and level 1101 are the ones shown, not just that
			// the screens are open.
			CopyMapUI copymapui = UIBaseMgr.GetInstance().GetUI("CopyMapUI") as CopyMapUI;
			if(copymapui==null){
				return false;
			}
			return copymapui.IsNowMap(11);
		case "[C1101]关卡界面已打开":
			CopyLevelInfoUI levelui = UIBaseMgr.GetInstance().GetUI("CopyLevelInfoUI") as CopyLevelInfoUI;
			if(levelui==null){
				return false;
			}
			return levelui.IsNowLevel(1101);
		case "选择战友界面已打开":
			return UIBaseMgr.GetInstance().UIIsOpen("TeamSortSelectHelperUI");
		case "阵法界面已打开":
			return UIBaseMgr.GetInstance().UIIsOpen("TeamSortUI");
		case "在剧情场景中":
			// The story-scene step fails while the world map, a talk dialog or the level-up result
			// screen is open.
			if(UIBaseMgr.GetInstance().UIIsOpen("WorldMapUI")
			   || UIBaseMgr.GetInstance().UIIsOpen("TaskTalkUI")
			   ||UIBaseMgr.GetInstance().UIIsOpen("UILvUpAccout")){//升级引导排除
				return false;
			}
			TaskInfo ti=Global.GetInstance ().usertask.GetMainTask();
			// Both the story and world map steps require a main task whose TaskID is at least
			// 502010; with no main task they fail.
			if(ti==null || ti.TaskID<502010){
				return false;
			}
			return UIBaseMgr.GetInstance().UIIsOpen("TaskMapUI");
		case "世界地图已开启":
			TaskInfo ti1=Global.GetInstance ().usertask.GetMainTask();
			if(ti1==null || ti1.TaskID<502010){
				return false;
			}
			return UIBaseMgr.GetInstance().UIIsOpen("WorldMapUI");
		default:
			return base.CheckCondition ();
		}
	}
}
