/*
 * Walks the player from the world map button on GameMainBaseUI, to map button 102 in WorldMapUI,
 * to the npcShow object of the entry that TaskMapUI.GetNpc(10201) returns, anchoring the guide
 * overlay on each in turn. Refresh closes the overlay whenever CheckCondition fails or a needed
 * window or entry is missing. CheckCondition also holds the guide back while Global's talkLvUp
 * flag is set.
 */
using UnityEngine;


public class MainTaskGuide : BaseGuide
{
    public MainTaskGuide(int guideid, int nowid)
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
            case 30015:
                {
                    GameMainBaseUI gmui = UIBaseMgr.GetInstance().GetUI("GameMainBaseUI") as GameMainBaseUI;
                    if (gmui != null)
                        MonoMainScene.GuideUI.Load(guideItem,gmui.mainbtn.worldMapBtn);
                    else
                        MonoMainScene.GuideUI.CloseGuide(guideItem);
                }
                break;
            case 30020:
                {
                    WorldMapUI wui = UIBaseMgr.GetInstance().GetUI("WorldMapUI") as WorldMapUI;
                    if (wui != null)
                        MonoMainScene.GuideUI.Load(guideItem, wui.GetMapBtn(102).gameObject);
                    else
                        MonoMainScene.GuideUI.CloseGuide(guideItem);
                }
                break;
            case 30030:
                {
                    TaskMapUI tm = UIBaseMgr.GetInstance().GetUI("TaskMapUI") as TaskMapUI;
                    if (tm != null)
                    {
                        // Two lookups can fail here, the window and then the entry, and either one
                        // closes the overlay.
                        NpcClickCog clickCog = tm.GetNpc(10201);
                        if (clickCog != null)
                            MonoMainScene.GuideUI.Load(guideItem, clickCog.npcShow.gameObject);
                        else
                            MonoMainScene.GuideUI.CloseGuide(guideItem);
                    }
                    else
                        MonoMainScene.GuideUI.CloseGuide(guideItem);
                }
                break;               
            // Steps outside these three load with no anchor.
            default:
                MonoMainScene.GuideUI.Load(guideItem);
                break;
        }
    }

    public override bool CheckCondition()
    {
        if (!IsOpenLv(Global.GetInstance().user.lv))
            return false;

        // DayRewardUI being open or talkLvUp being set hides every step, even those with no
        // Condition.
        if (UIBaseMgr.GetInstance().UIIsOpen("DayRewardUI") || Global.GetInstance().talkLvUp)
            return false;

        if (string.IsNullOrEmpty(guideItem.Condition))
            return true;

        switch (guideItem.Condition)
        {
            case "世界地图已打开":
                return UIBaseMgr.GetInstance().UIIsOpen("WorldMapUI");
            case "江州剧情场景已打开":
                // True only when TaskMapUI is registered and IsNowMap(102) reports true; a missing
                // window returns false before IsNowMap is reached.
                TaskMapUI tm = UIBaseMgr.GetInstance().GetUI("TaskMapUI") as TaskMapUI;
                if (tm == null)
                    return false;
                return tm.IsNowMap(102);
            default:
                return base.CheckCondition();
        }
    }
}
