/*
 * Steers the guide overlay through a chain of equipment-upgrade windows. Refresh first runs
 * CheckCondition, and when the guide is sleeping or a gate fails it closes the overlay for
 * guideItem. Otherwise it switches on the current step ID, fetches that step's window from
 * UIBaseMgr by name, and passes the target control to MonoMainScene.GuideUI.Load. CheckCondition
 * applies shared gates (the level check and DayRewardUI) before it matches the step's Condition
 * text against which window is open, and it hands unknown text to BaseGuide.
 */
using UnityEngine;


public class EquipLvUpGuide : BaseGuide
{
    public EquipLvUpGuide(int guideid, int nowid)
    {
        GuideID = guideid;
        NowID = nowid;
    }

    public override void Refresh()
    {
        // CheckCondition runs again on every refresh, so a step whose window has closed hides the
        // overlay and returns before any lookup.
        if (IsSleep || !CheckCondition())
        {
            MonoMainScene.GuideUI.CloseGuide(guideItem);
            return;
        }

        // Each targeted case follows one pattern: look up a window by its registered name, cast
        // it, and anchor the overlay to one of its controls; if the lookup or the cast yields
        // null, the overlay is closed rather than loaded without a target.
        switch (NowID)
        {                
            case 60015:
            {
                TownMapUI tui = UIBaseMgr.GetInstance().GetUI("TownMapUI") as TownMapUI;
                if (tui != null)
                    MonoMainScene.GuideUI.Load(guideItem, tui.GetTownBtn(TownMapItemType.tiejiangpu));
                else
                    MonoMainScene.GuideUI.CloseGuide(guideItem);
            }
                break;
            case 60020:
            {
                EquipLvUpUI eui = UIBaseMgr.GetInstance().GetUI("EquipLvUpUI") as EquipLvUpUI;
                if (eui != null)
                    MonoMainScene.GuideUI.Load(guideItem, eui.selectBtn);
                else
                    MonoMainScene.GuideUI.CloseGuide(guideItem);
            }
                break;
            case 60030:
            {
                EquipSelectUI eui = UIBaseMgr.GetInstance().GetUI("EquipSelectUI") as EquipSelectUI;
                if (eui != null)
                    MonoMainScene.GuideUI.Load(guideItem, eui.GetFirstEquip().gameObject);
                else
                    MonoMainScene.GuideUI.CloseGuide(guideItem);
            }
                break;
            case 60040:
            {
                EquipLvUpUI eui = UIBaseMgr.GetInstance().GetUI("EquipLvUpUI") as EquipLvUpUI;
                if (eui != null)
                    MonoMainScene.GuideUI.Load(guideItem, eui.lvUpBtn);
                else
                    MonoMainScene.GuideUI.CloseGuide(guideItem);
            }
                break;
            case 60050:
                {
                    EquipLvUpUI eui = UIBaseMgr.GetInstance().GetUI("EquipLvUpUI") as EquipLvUpUI;
                    if (eui != null)
                        MonoMainScene.GuideUI.Load(guideItem, eui.closeBtn);
                    else
                        MonoMainScene.GuideUI.CloseGuide(guideItem);
                }
                break;
            // These two steps match MainTaskGuide's 30015 and 30020: the world map button on the
            // main screen, then map button 102 inside WorldMapUI.
            case 60060:
                {
                    GameMainBaseUI gmui = UIBaseMgr.GetInstance().GetUI("GameMainBaseUI") as GameMainBaseUI;
                    if (gmui != null)
                        MonoMainScene.GuideUI.Load(guideItem, gmui.mainbtn.worldMapBtn);
                    else
                        MonoMainScene.GuideUI.CloseGuide(guideItem);
                }
                break;
            case 60070:
                {
                    WorldMapUI wui = UIBaseMgr.GetInstance().GetUI("WorldMapUI") as WorldMapUI;
                    if (wui != null)
                        MonoMainScene.GuideUI.Load(guideItem, wui.GetMapBtn(102).gameObject);
                    else
                        MonoMainScene.GuideUI.CloseGuide(guideItem);
                }
                break;
            // Step IDs without a case load the overlay with no anchor control.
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

        // An empty or null Condition means the shared gates above are all this step needs.
        if (string.IsNullOrEmpty(guideItem.Condition))
            return true;

        switch (guideItem.Condition)
        {
            // This case needs both the EquipLvUp function unlocked for the user and TownMapUI
            // open.
            case "装备强化功能已开启":
                if (!Global.GetInstance().user.IsOpenFun(OpenFunType.EquipLvUp))
                    return false;
                return UIBaseMgr.GetInstance().UIIsOpen("TownMapUI");
            case "铁匠铺界面已打开":
                return  UIBaseMgr.GetInstance().UIIsOpen("EquipMainUI");
            case "选择装备列表已打开":
                return UIBaseMgr.GetInstance().UIIsOpen("EquipSelectUI");
            case "世界地图已打开":
                return UIBaseMgr.GetInstance().UIIsOpen("WorldMapUI");
            default:
                return base.CheckCondition();
        }
    }
}
