/*
 * Anchors one step on a town button in TownMapUI and loads untargeted overlays for the others,
 * using the shared pattern where a sleeping guide or a failed CheckCondition closes the overlay.
 * Its gates are stricter than those of the equipment guide and also block while UIOpenFun.sOpening
 * is set or UIRaidAccout is open.
 */
using UnityEngine;


public class GemGuide : BaseGuide
{
    public GemGuide(int guideid, int nowid)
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
            case 160010:
                {
                    TownMapUI tui = UIBaseMgr.GetInstance().GetUI("TownMapUI") as TownMapUI;
                    if (tui != null)
                        MonoMainScene.GuideUI.Load(guideItem, tui.GetTownBtn(TownMapItemType.xianfu));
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
        if (UIOpenFun.sOpening)
            return false;
        if (UIBaseMgr.GetInstance().UIIsOpen("UIRaidAccout"))
            return false;

        // With no Condition text, the step shows as soon as the shared gates pass.
        if (string.IsNullOrEmpty(guideItem.Condition))
            return true;

        switch (guideItem.Condition)
        {
            // All four checks must pass, in this order: ResetAptitudeMainUI closed, the EEquip
            // function open, CopyChapterMapUI closed, and finally TownMapUI open.
            case "仙符阁功能已开启":
                if (UIBaseMgr.GetInstance().UIIsOpen("ResetAptitudeMainUI"))
                    return false;
                if (!Global.GetInstance().user.IsOpenFun(OpenFunType.EEquip))
                    return false;

                if (UIBaseMgr.GetInstance().UIIsOpen("CopyChapterMapUI"))
                    return false;
                return UIBaseMgr.GetInstance().UIIsOpen("TownMapUI");
            case "仙符阁界面已打开":
                return UIBaseMgr.GetInstance().UIIsOpen("GemMainUI");
            // Other condition text falls back to BaseGuide.
            default:
                return base.CheckCondition();
        }
    }

}
