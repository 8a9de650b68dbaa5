/*
 * Tutorial that, at step 120010, points at the mingxing building on the town map, and otherwise
 * loads the guide without a target. CheckCondition gates on level, DayRewardUI, UIOpenFun.sOpening
 * and UIRaidAccout before matching the step's Condition text.
 */
using UnityEngine;

public class StarGuide : BaseGuide
{
    public StarGuide(int guideid, int nowid)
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
            case 120010:
                var town_ui120010 = UIBaseMgr.GetInstance().GetUI("TownMapUI") as TownMapUI;
                if (town_ui120010 != null)
                {
                    MonoMainScene.GuideUI.Load(this.guideItem, town_ui120010.GetTownBtn(TownMapItemType.mingxing));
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

        // A step with no condition shows once those four gates pass.
        if (string.IsNullOrEmpty (this.guideItem.Condition)) 
        {
            return true;
        }
        
        switch (this.guideItem.Condition)
        {
            // The opening condition checks the Guild function unlock, and the next condition
            // checks GuildMainUI, so this flow follows the guild feature.
            case "明星功能已开启":
                if (!Global.GetInstance().user.IsOpenFun(OpenFunType.Guild))
                    return false;
                if (UIBaseMgr.GetInstance().UIIsOpen("CopyChapterMapUI"))
                    return false;
                return UIBaseMgr.GetInstance().UIIsOpen("TownMapUI"); // 会和UITOWN重叠故此再检查
            case "明星界面已打开":
                return UIBaseMgr.GetInstance().UIIsOpen("GuildMainUI");
        }
        // Unmatched condition text is delegated to BaseGuide.
        return base.CheckCondition();
    }
}
