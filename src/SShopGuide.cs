/*
 * Tutorial for the SShop feature: step 140010 points at the yinmishanghui building on the town
 * map, and any other step loads without a target. CheckCondition gates on level, DayRewardUI and
 * UIOpenFun.sOpening, then checks the step's Condition text.
 */
using UnityEngine;


public class SShopGuide: BaseGuide
{
    public SShopGuide(int guideid, int nowid)
    {
        GuideID = guideid;
        NowID = nowid;
    }

    public override void Refresh()
    {
        // Closing here means a failed condition also removes a guide that was already showing.
        if (IsSleep || !CheckCondition())
        {
            MonoMainScene.GuideUI.CloseGuide(this.guideItem);
            return;
        }
        
        switch (NowID)
        {
            case 140010:
                var town_ui140010 = UIBaseMgr.GetInstance().GetUI("TownMapUI") as TownMapUI;
                if (town_ui140010 != null)
                {
                    MonoMainScene.GuideUI.Load(this.guideItem, town_ui140010.GetTownBtn(TownMapItemType.yinmishanghui));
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

        // Steps with no condition return true before the UIRaidAccout check, so only conditioned
        // steps are hidden by that window.
        if (string.IsNullOrEmpty (this.guideItem.Condition)) 
        {
            return true;
        }

        if (UIBaseMgr.GetInstance().UIIsOpen("UIRaidAccout"))
            return false;
        
        switch (this.guideItem.Condition)
        {
            // The opening step needs SShop unlocked, CopyChapterMapUI closed and TownMapUI open.
            case "隐蔽商会功能已开启":
                if (!Global.GetInstance().user.IsOpenFun(OpenFunType.SShop))
                    return false;
                if (UIBaseMgr.GetInstance().UIIsOpen("CopyChapterMapUI"))
                    return false;
                return UIBaseMgr.GetInstance().UIIsOpen("TownMapUI"); // 会和UITOWN重叠故此再检查
            case "隐蔽商会界面已打开":
                return UIBaseMgr.GetInstance().UIIsOpen("SShopMainUI");
        }
        // Unmatched condition text is delegated to BaseGuide.
        return base.CheckCondition();
    }
}
