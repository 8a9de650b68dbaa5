/*
 * Drives the card evolution tutorial across several screens. Refresh closes the overlay when the
 * step sleeps or CheckCondition fails. Otherwise it maps each step ID to the control to highlight,
 * looks up that screen through UIBaseMgr, and closes the overlay when the screen is not open.
 * CheckCondition applies the open-level gate and a daily-reward block, then matches the step's
 * Condition text against open screens and falls back to BaseGuide.
 */
using UnityEngine;
using System.Collections.Generic;

public class CardEvolutionGuide : BaseGuide
{

	public CardEvolutionGuide (int guideid, int nowid)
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
		case 80015:
			// Every anchored step follows this pattern: the UI is fetched by name and cast, and a
			// null result, whether the screen is absent or of another type, closes the overlay
			// rather than showing it without a target.
			TownMapUI townmapui = UIBaseMgr.GetInstance ().GetUI ("TownMapUI") as TownMapUI;
			if (townmapui != null) {
				MonoMainScene.GuideUI.Load (guideItem, townmapui.GetTownBtn (TownMapItemType.xiuxiantan));
			} else {
				MonoMainScene.GuideUI.CloseGuide (guideItem);
			}
			break;
		case 80020:
			CardLvUpMainUI carldlgui = UIBaseMgr.GetInstance ().GetUI ("CardLvUpMainUI") as CardLvUpMainUI;
			if (carldlgui != null) {
				// Anchors to the active button of the second tab in the level-up screen's edit
				// panel.
				MonoMainScene.GuideUI.Load (guideItem, carldlgui.editCardUI.TabList [1].DoActiveBtn);
			} else {
				MonoMainScene.GuideUI.CloseGuide (guideItem);
			}
			break;
		case 80030:
			CardEvolutionUI carduiedit = UIBaseMgr.GetInstance ().GetUI ("CardEvolutionUI") as CardEvolutionUI;
			if (carduiedit != null) {
				MonoMainScene.GuideUI.Load (guideItem, carduiedit.avatarBtn);
			} else {
				MonoMainScene.GuideUI.CloseGuide (guideItem);
			}
			break;
		case 80040:
			SelectCardUI selectui = UIBaseMgr.GetInstance ().GetUI ("SelectCardUI") as SelectCardUI;
			if (selectui != null) {
				// Highlights the object returned by GetMainCard on the selection screen.
				MonoMainScene.GuideUI.Load (guideItem, selectui.GetMainCard ().gameObject);
			} else {
				MonoMainScene.GuideUI.CloseGuide (guideItem);
			}
			break;
		case 80050:
			CardEvolutionUI carduiedit1 = UIBaseMgr.GetInstance ().GetUI ("CardEvolutionUI") as CardEvolutionUI;
			if (carduiedit1 != null) {
				MonoMainScene.GuideUI.Load (guideItem, carduiedit1.enterClick);
			} else {
				MonoMainScene.GuideUI.CloseGuide (guideItem);
			}
			break;
		case 80055:
			UIMessage messageui = UIBaseMgr.GetInstance ().GetUI ("UIMessage") as UIMessage;
			// Either confirmation dialog may be open, so UIMessage is tried first and CardETips
			// second; the overlay closes only when neither is found.
			if (messageui != null) {
				MonoMainScene.GuideUI.Load (guideItem, messageui.btnEnter);
			} else {
				CardETips tipui = UIBaseMgr.GetInstance ().GetUI ("CardETips") as CardETips;
				if (tipui != null) {
					MonoMainScene.GuideUI.Load (guideItem, tipui.btnEnter);
				} else {
					MonoMainScene.GuideUI.CloseGuide (guideItem);
				}
			}
			break;
		case 80060:
			CardEvolutionUI carduiedit2 = UIBaseMgr.GetInstance ().GetUI ("CardEvolutionUI") as CardEvolutionUI;
			if (carduiedit2 != null) {
				MonoMainScene.GuideUI.Load (guideItem, carduiedit2.closeBtn);
			} else {
				MonoMainScene.GuideUI.CloseGuide (guideItem);
			}
			break;
		case 80064:
			GameMainBaseUI gamebaseui3 = UIBaseMgr.GetInstance ().GetUI ("GameMainBaseUI") as GameMainBaseUI;
			if (gamebaseui3 != null) {
				// Steps 80064 to 80080 lead through buttons on the main base UI to the team screen
				// and the world map.
				MonoMainScene.GuideUI.Load (guideItem, gamebaseui3.mainbtn.teambtn);
			} else {
				MonoMainScene.GuideUI.CloseGuide (guideItem);
			}
			break;
		case 80066:
			TeamCardInfoUI teamcardui2 = UIBaseMgr.GetInstance ().GetUI ("TeamCardInfoUI") as TeamCardInfoUI;
			if (teamcardui2 != null) {
				MonoMainScene.GuideUI.Load (guideItem, teamcardui2.onekeyEquipBtn);
			} else {
				MonoMainScene.GuideUI.CloseGuide (guideItem);
			}
			break;
		case 80068:
			TeamCardInfoUI teamcardui3 = UIBaseMgr.GetInstance ().GetUI ("TeamCardInfoUI") as TeamCardInfoUI;
			if (teamcardui3 != null) {
				MonoMainScene.GuideUI.Load (guideItem, teamcardui3.closeBtn);
			} else {
				MonoMainScene.GuideUI.CloseGuide (guideItem);
			}
			break;
		case 80070:
			GameMainBaseUI gamebaseui4 = UIBaseMgr.GetInstance ().GetUI ("GameMainBaseUI") as GameMainBaseUI;
			if (gamebaseui4 != null) {
				MonoMainScene.GuideUI.Load (guideItem, gamebaseui4.mainbtn.worldMapBtn);
			} else {
				MonoMainScene.GuideUI.CloseGuide (guideItem);
			}
			break;
		case 80080:
			WorldMapUI worldmapui2 = UIBaseMgr.GetInstance ().GetUI ("WorldMapUI") as WorldMapUI;
			if (worldmapui2 != null) {
				MonoMainScene.GuideUI.Load (guideItem, worldmapui2.GetMapBtn (102).gameObject);
			} else {
				MonoMainScene.GuideUI.CloseGuide (guideItem);
			}
			break;
		default:
			// Steps without a listed control load the overlay with no target.
			MonoMainScene.GuideUI.Load (guideItem);
			break;
		}
	}

	private static Dictionary<string, int> dic = new Dictionary<string, int> () {
		{"境界功能已开启", 10},
		{"修仙坛界面已打开", 20},
		{"提升境界界面已打开", 30},
		{"提升境界神将列表已打开", 40},
		{"世界地图已打开",80},
		{"境界确认", 50},
	};
	
	
	public override bool CheckCondition ()
	{
		// Unlike the arena and tower guides, this check has no UIOpenFun.sOpening or raid-result
		// gate, only the level and daily-reward ones.
		if (!IsOpenLv (Global.GetInstance ().user.lv)) {
			return false;
		}
		if(UIBaseMgr.GetInstance().UIIsOpen("DayRewardUI")){
			return false;
		}
		if (string.IsNullOrEmpty (guideItem.Condition)) {
			return true;
		}
		switch (guideItem.Condition) {
		case "境界功能已开启":
			if (!Global.GetInstance ().user.IsOpenFun (OpenFunType.CardEvolution)) {
				return false;
			}
			// The town map must be open so the town button used by step 80015 exists.
			return UIBaseMgr.GetInstance().UIIsOpen("TownMapUI");
		case "修仙坛界面已打开":
			return UIBaseMgr.GetInstance().UIIsOpen("CardLvUpMainUI");
		case "提升境界界面已打开":
			if (!UIBaseMgr.GetInstance ().UIIsOpen ("CardLvUpMainUI")) {
				return false;
			}
			// Being open under the level-up screen is not enough: the evolution tab must also
			// exist as a UIBaseTab and be enabled.
			UIBaseTab carduiedit = UIBaseMgr.GetInstance ().GetUI ("CardEvolutionUI") as UIBaseTab;
			if (carduiedit == null) {
				return false;
			}
			return carduiedit.Enabled;
		case "提升境界神将列表已打开":
			SelectCardUI selectui = UIBaseMgr.GetInstance ().GetUI ("SelectCardUI") as SelectCardUI;
			if (selectui == null) {
				return false;
			}
			// The selection screen must be in evolution mode; other select types fail the step.
			return selectui.selectType == CardSelectType.Evolution;
		case "世界地图已打开":
			return UIBaseMgr.GetInstance ().UIIsOpen ("WorldMapUI");
		case "境界确认":
			if (!UIBaseMgr.GetInstance().UIIsOpen("CardLvUpMainUI")) {
				return false;
			}
			// Accepts both dialogs that step 80055 can anchor to, and only while the level-up
			// screen stays open.
			return UIBaseMgr.GetInstance ().UIIsOpen ("CardETips") || UIBaseMgr.GetInstance ().UIIsOpen ("UIMessage");
		case "阵容界面已打开":
			return UIBaseMgr.GetInstance ().UIIsOpen ("TeamCardInfoUI");

		default:
			return base.CheckCondition ();
		}
	}
}
