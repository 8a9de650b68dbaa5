/*
 * Tutorial for the CardWake feature: step 150010 points at the lianhunge building on the town map,
 * and 150020 at the DoActiveBtn of cardWakeUI inside ResetAptitudeMainUI; other steps load with no
 * target. Refresh closes the guide when it is sleeping, when CheckCondition fails, or when the
 * needed window is missing. CheckCondition applies the level, DayRewardUI, UIOpenFun.sOpening and
 * UIRaidAccout gates, then the step's Condition text.
 */
using UnityEngine;

public class WakeGuide : BaseGuide
{
    public WakeGuide(int guideid, int nowid)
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
            case 150010:
                var town_ui150010 = UIBaseMgr.GetInstance().GetUI("TownMapUI") as TownMapUI;
                if (town_ui150010 != null)
                {
                    MonoMainScene.GuideUI.Load(this.guideItem, town_ui150010.GetTownBtn(TownMapItemType.lianhunge));
                } else
                {
                    MonoMainScene.GuideUI.CloseGuide(this.guideItem);
                }
                break;
            case 150020:
                var ui150020 = UIBaseMgr.GetInstance().GetUI("ResetAptitudeMainUI") as ResetAptitudeMainUI;
                if (ui150020 != null)
                {
                    MonoMainScene.GuideUI.Load(this.guideItem, ui150020.cardWakeUI.DoActiveBtn);
                }
                else
                {
                    MonoMainScene.GuideUI.CloseGuide(this.guideItem);
                }
                break;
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
        if (UIOpenFun.sOpening)
            return false;
        if (UIBaseMgr.GetInstance().UIIsOpen("UIRaidAccout"))
            return false;

        if (string.IsNullOrEmpty(this.guideItem.Condition))
        {
            return true;
        }
        
        switch (this.guideItem.Condition)
        {
            // Besides the SShopMainUI check, the opening step needs CardWake unlocked,
            // CopyChapterMapUI closed and TownMapUI open.
            case "觉醒功能已开启":
                if (UIBaseMgr.GetInstance().UIIsOpen("SShopMainUI")) // 隐蔽商会开启引导中
                    return false;

                if (!Global.GetInstance().user.IsOpenFun(OpenFunType.CardWake))
                    return false;
                if (UIBaseMgr.GetInstance().UIIsOpen("CopyChapterMapUI"))
                    return false;
                return UIBaseMgr.GetInstance().UIIsOpen("TownMapUI"); // 会和UITOWN重叠故此再检查
            // Starts from the same lianhunge building as the ResetAptitude guide, but this step
            // expects ResetAptitudeMainUI rather than ResetAptitudeUI.
            case "炼魂阁界面已打开":
                return UIBaseMgr.GetInstance().UIIsOpen("ResetAptitudeMainUI");
            // The wake tab must be enabled inside an open ResetAptitudeMainUI; a missing
            // CardWakeUI, or one that is not a UIBaseTab, gives false.
            case "觉醒界面已打开":
                if (!UIBaseMgr.GetInstance().UIIsOpen("ResetAptitudeMainUI"))
                    return false;
                var cardwake = UIBaseMgr.GetInstance().GetUI("CardWakeUI") as UIBaseTab;
                if (cardwake == null)
                    return false;
                return cardwake.Enabled;
        }
        // Unmatched condition text is delegated to BaseGuide.
        return base.CheckCondition();
    }
}
