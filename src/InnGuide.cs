/*
 * Points the player at the TownMapItemType.kezhan button in TownMapUI for step 130010 and loads
 * untargeted overlays for other steps. A sleeping guide or a failed CheckCondition closes the
 * overlay instead. CheckCondition blocks while DayRewardUI or UIRaidAccout is open or
 * UIOpenFun.sOpening is set, then matches the step's Condition text against the open windows.
 */
using UnityEngine;


public class InnGuide : BaseGuide
{
    public InnGuide(int guideid, int nowid)
    {
        GuideID = guideid;
        NowID = nowid;
    }

    public override void Refresh()
    {
        if (IsSleep || !CheckCondition())
        {
            MonoMainScene.GuideUI.CloseGuide(guideItem);
            return;
        }

        switch (NowID)
        {
            case 130010:
                {
                    TownMapUI tui = UIBaseMgr.GetInstance().GetUI("TownMapUI") as TownMapUI;
                    // A missing TownMapUI closes the overlay instead of loading it without an
                    // anchor.
                    if (tui != null)
                        MonoMainScene.GuideUI.Load(guideItem, tui.GetTownBtn(TownMapItemType.kezhan));
                    else
                        MonoMainScene.GuideUI.CloseGuide(guideItem);
                }
                break;
            default:
                MonoMainScene.GuideUI.Load(guideItem);
                break;
        }
    }
    public override bool CheckCondition()
    {
        if (!IsOpenLv(Global.GetInstance().user.lv))
            return false;

        if (UIBaseMgr.GetInstance().UIIsOpen("DayRewardUI"))
            return false;
        // This gate and the UIRaidAccout check hide every step, including steps with empty
        // Condition.
        if(UIOpenFun.sOpening)
            return false;
        if (UIBaseMgr.GetInstance().UIIsOpen("UIRaidAccout"))
            return false;

        if (string.IsNullOrEmpty(guideItem.Condition))
            return true;

        switch (guideItem.Condition)
        {                
            // Needs the Inn function open, CopyChapterMapUI closed and TownMapUI open; if any one
            // fails, the step stays hidden.
            case "客栈功能已开启":
                if (!Global.GetInstance().user.IsOpenFun(OpenFunType.Inn))
                    return false;

                if (UIBaseMgr.GetInstance().UIIsOpen("CopyChapterMapUI"))
                    return false;
                return UIBaseMgr.GetInstance().UIIsOpen("TownMapUI");
            case "客栈界面已打开":
                return UIBaseMgr.GetInstance().UIIsOpen("InnMainUI");
            // Other condition text falls back to BaseGuide.
            default:
                return base.CheckCondition();
        }
    }

}
