/*
 * Tutorial for the ResetAptitude feature. Refresh closes the guide when it is sleeping or its
 * condition fails, otherwise anchors it to the control that step NowID names, or closes it when
 * that window is not found. CheckCondition adds two gates beyond level and DayRewardUI: no step
 * shows while UIOpenFun.sOpening is set or UIRaidAccout is open.
 */
using UnityEngine;

public class ResetAptitudeGuide : BaseGuide
{
    public ResetAptitudeGuide(int guideid, int nowid)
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
            // 90015 points at the lianhunge building on the town map.
            case 90015:
                var town_ui90015 = UIBaseMgr.GetInstance().GetUI("TownMapUI") as TownMapUI;
                if (town_ui90015 != null)
                {
                    MonoMainScene.GuideUI.Load(this.guideItem, town_ui90015.GetTownBtn(TownMapItemType.lianhunge));
                } 
                else 
                {
                    MonoMainScene.GuideUI.CloseGuide(this.guideItem);
                }
                break;
            // 90020 to 90060 walk through ResetAptitudeUI and SelectRACardUI controls in order:
            // select, first card, reset, enter, close.
            case 90020:
                var ui90020 = UIBaseMgr.GetInstance().GetUI("ResetAptitudeUI") as ResetAptitudeUI;
                if (ui90020 != null)
                {
                    MonoMainScene.GuideUI.Load(this.guideItem, ui90020.selectBtn);
                } 
                else 
                {
                    MonoMainScene.GuideUI.CloseGuide(this.guideItem);
                }
                break;
            case 90030:
                var ui90030 = UIBaseMgr.GetInstance().GetUI("SelectRACardUI") as SelectRACardUI;
                if (ui90030 != null)
                {
                    // Anchors to the game object of whatever GetFirstCard returns.
                    MonoMainScene.GuideUI.Load(this.guideItem, ui90030.GetFirstCard().gameObject);
                } 
                else 
                {
                    MonoMainScene.GuideUI.CloseGuide(this.guideItem);
                }
                break;
            case 90040:
                var ui90040 = UIBaseMgr.GetInstance().GetUI("ResetAptitudeUI") as ResetAptitudeUI;
                if (ui90040 != null)
                {
                    MonoMainScene.GuideUI.Load(this.guideItem, ui90040.resetClick);
                } 
                else 
                {
                    MonoMainScene.GuideUI.CloseGuide(this.guideItem);
                }
                break;
            case 90050:
                var ui90050 = UIBaseMgr.GetInstance().GetUI("ResetAptitudeUI") as ResetAptitudeUI;
                if (ui90050 != null)
                {
                    MonoMainScene.GuideUI.Load(this.guideItem, ui90050.enterClick);
                } 
                else 
                {
                    MonoMainScene.GuideUI.CloseGuide(this.guideItem);
                }
                break;
            case 90060:
                var ui90060 = UIBaseMgr.GetInstance().GetUI("ResetAptitudeUI") as ResetAptitudeUI;
                if (ui90060 != null)
                {
                    MonoMainScene.GuideUI.Load(this.guideItem, ui90060.closeBtn);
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
        // sOpening is static, so while it is set this guide stays hidden whatever its step.
        if (UIOpenFun.sOpening)
            return false;
        if (UIBaseMgr.GetInstance().UIIsOpen("UIRaidAccout"))
            return false;

        // Here both the opening and UIRaidAccout gates run before the empty-condition check, so
        // they also hide unconditioned steps.
        if (string.IsNullOrEmpty(this.guideItem.Condition))
        {
            return true;
        }
        
        switch (this.guideItem.Condition)
        {
            // The opening step needs ResetAptitude unlocked, CopyChapterMapUI closed and TownMapUI
            // open.
            case "炼魂阁功能已开启":
                if (!Global.GetInstance().user.IsOpenFun(OpenFunType.ResetAptitude))
                    return false;
                if (UIBaseMgr.GetInstance().UIIsOpen("CopyChapterMapUI"))
                    return false;
                return UIBaseMgr.GetInstance().UIIsOpen("TownMapUI"); // 会和UITOWN重叠故此再检查
            case "炼魂阁界面已打开":
                return UIBaseMgr.GetInstance().UIIsOpen("ResetAptitudeUI");
            case "炼魂阁神将列表已打开":
                return UIBaseMgr.GetInstance().UIIsOpen("SelectRACardUI");
        }
        // Unmatched condition text is delegated to BaseGuide.
        return base.CheckCondition();
    }
}
