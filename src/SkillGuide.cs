/*
 * Walks the player through the SkillMain feature and then out to the world map. Refresh, for step
 * NowID, closes the guide if it is sleeping or CheckCondition fails, otherwise anchors it to a
 * control of the window that step expects, or closes it when that window is absent; other steps
 * load with no target. CheckCondition gates on level and DayRewardUI, then matches the step's
 * Condition text, deferring unknown text to BaseGuide.
 */
using UnityEngine;

public class SkillGuide : BaseGuide
{
    public SkillGuide(int guideid, int nowid)
    {
        GuideID = guideid;
        NowID = nowid;
    }

    public override void Refresh()
    {
        if (IsSleep || !CheckCondition())
        {
            MonoMainScene.GuideUI.CloseGuide(this.guideItem);
            return;
        }
        
        switch (NowID)
        {
            // 40015 points at the hanlinyuan building on the town map.
            case 40015:
                var town_ui40015 = UIBaseMgr.GetInstance().GetUI("TownMapUI") as TownMapUI;
                if (town_ui40015 != null)
                {
                    MonoMainScene.GuideUI.Load(this.guideItem, town_ui40015.GetTownBtn(TownMapItemType.hanlinyuan));
                } 
                else 
                {
                    MonoMainScene.GuideUI.CloseGuide(this.guideItem);
                }
                break;
            // 40020 targets the level-up button of uiSuper1 in SkillLeadUI; 40025 then targets the
            // confirm button of the UIMessage popup.
            case 40020:
                var ui40020 = UIBaseMgr.GetInstance().GetUI("SkillLeadUI") as SkillLeadUI;
                if (ui40020 != null)
                {
                    MonoMainScene.GuideUI.Load(this.guideItem, ui40020.uiSuper1.btnLVUp);
                } 
                else 
                {
                    MonoMainScene.GuideUI.CloseGuide(this.guideItem);
                }
                break;
            case 40025:
                var ui40025 = UIBaseMgr.GetInstance().GetUI("UIMessage") as UIMessage;
                if (ui40025 != null)
                {
                    MonoMainScene.GuideUI.Load(this.guideItem, ui40025.btnEnter);
                } 
                else 
                {
                    MonoMainScene.GuideUI.CloseGuide(this.guideItem);
                }
                break;
            // 40030 closes SkillLeadUI, then 40050 and 40060 lead from the main screen's world map
            // button to the map button with id 102.
            case 40030:
                var ui40030 = UIBaseMgr.GetInstance().GetUI("SkillLeadUI") as SkillLeadUI;
                if (ui40030 != null)
                {
                    MonoMainScene.GuideUI.Load(this.guideItem, ui40030.closeBtn);
                } 
                else 
                {
                    MonoMainScene.GuideUI.CloseGuide(this.guideItem);
                }
                break;
            case 40050:
                var main_ui40050 = UIBaseMgr.GetInstance().GetUI("GameMainBaseUI") as GameMainBaseUI; 
                if (main_ui40050 != null)
                {
                    MonoMainScene.GuideUI.Load(this.guideItem, main_ui40050.mainbtn.worldMapBtn);
                } 
                else 
                {
                    MonoMainScene.GuideUI.CloseGuide(this.guideItem);
                }
                break;
            case 40060:
                var ui40060 = UIBaseMgr.GetInstance().GetUI("WorldMapUI") as WorldMapUI;
                if (ui40060 != null)
                {
                    MonoMainScene.GuideUI.Load(this.guideItem, ui40060.GetMapBtn(102).gameObject);
                } 
                else 
                {
                    MonoMainScene.GuideUI.CloseGuide(this.guideItem);
                }
                break;
            // Any other step loads with no target control.
            default:
                MonoMainScene.GuideUI.Load(this.guideItem);
                break;
        }
    }


    public override bool CheckCondition()
    {
        if (!IsOpenLv(Global.GetInstance().user.lv))
            return false;
        if (UIBaseMgr.GetInstance().UIIsOpen("DayRewardUI"))
            return false;

        // This guide has no UIOpenFun.sOpening or UIRaidAccout gate, unlike the ResetAptitude,
        // SShop, Star and Wake guides.
        if (string.IsNullOrEmpty (this.guideItem.Condition)) 
        {
            return true;
        }
        
        switch (this.guideItem.Condition)
        {
            // The opening step needs SkillMain unlocked, CopyChapterMapUI closed and TownMapUI
            // open.
            case "翰林院功能已开启":
                if (!Global.GetInstance().user.IsOpenFun(OpenFunType.SkillMain))
                    return false;
                if (UIBaseMgr.GetInstance().UIIsOpen("CopyChapterMapUI"))
                    return false;
                return UIBaseMgr.GetInstance().UIIsOpen("TownMapUI"); // 会和UITOWN重叠故此再检查
            case "翰林院界面已打开":
                return UIBaseMgr.GetInstance().UIIsOpen("SkillMainUI");
            // Any open UIMessage satisfies this, not only one raised from the skill window.
            case "技能确认界面已打开":
                return UIBaseMgr.GetInstance().UIIsOpen("UIMessage");
            case "世界地图已打开":
                return UIBaseMgr.GetInstance().UIIsOpen("WorldMapUI");
        }
        // Unmatched condition text is delegated to BaseGuide.
        return base.CheckCondition();
    }
}
