/*
 * Drives the Pray feature tutorial step by step. Refresh handles the current step NowID: it closes
 * the guide if the guide is sleeping or CheckCondition fails, otherwise finds the window that step
 * targets and anchors the guide to one of its controls, closing the guide when that window is not
 * open. CheckCondition requires the player's level and a closed DayRewardUI for every step, then
 * matches the step's Condition text against the window state it expects, deferring unknown text to
 * BaseGuide. Steps not listed in the switch load the guide with no target.
 */
using UnityEngine;

public class PrayGuide : BaseGuide
{
    public PrayGuide(int guideid, int nowid)
    {
        GuideID = guideid;
        NowID = nowid;
    }

    public override void Refresh()
    {
        // CheckCondition runs on every refresh, so a step hides itself as soon as the window it
        // depends on closes.
        if (IsSleep || !CheckCondition())
        {
            MonoMainScene.GuideUI.CloseGuide(this.guideItem);
            return;
        }
        
        switch (NowID)
        {
            // 70015 points at the gold shop button on the main screen.
            case 70015:
                var mian_ui = UIBaseMgr.GetInstance().GetUI("GameMainBaseUI") as GameMainBaseUI; 
                if (mian_ui != null)
                {
                    MonoMainScene.GuideUI.Load(this.guideItem, mian_ui.mainbtn.goldShopBtn);
                } 
                else 
                {
                    MonoMainScene.GuideUI.CloseGuide(this.guideItem);
                }
                break;
            // 70020 and 70030 anchor to buttons of prayDlg inside GoldShopMainUI, so the shop
            // window must already be open.
            case 70020:
                var shop_ui70020 = UIBaseMgr.GetInstance().GetUI("GoldShopMainUI") as GoldShopMainUI;
                if (shop_ui70020 != null)
                {
                    MonoMainScene.GuideUI.Load(this.guideItem, shop_ui70020.prayDlg.DoActiveBtn);
                } 
                else 
                {
                    MonoMainScene.GuideUI.CloseGuide(this.guideItem);
                }
                break;
            case 70030:
                var shop_ui70030 = UIBaseMgr.GetInstance().GetUI("GoldShopMainUI") as GoldShopMainUI;
                if (shop_ui70030 != null)
                {
                    MonoMainScene.GuideUI.Load(this.guideItem, shop_ui70030.prayDlg.BuyOnceCardBtn);
                } 
                else 
                {
                    MonoMainScene.GuideUI.CloseGuide(this.guideItem);
                }
                break;
            // 70040 targets the confirm button of the UIBuyMessage popup.
            case 70040:
                var ui70040 = UIBaseMgr.GetInstance().GetUI("UIBuyMessage") as UIBuyMessage;
                if (ui70040 != null)
                {
                    MonoMainScene.GuideUI.Load(this.guideItem, ui70040.btnEnter);
                } 
                else 
                {
                    MonoMainScene.GuideUI.CloseGuide(this.guideItem);
                }
                break;
            // 70050 anchors to PrayRewardUI.finishShow.
            case 70050:
                var ui70050 = UIBaseMgr.GetInstance().GetUI("PrayRewardUI") as PrayRewardUI;
                if (ui70050 != null)
                {
                    MonoMainScene.GuideUI.Load(this.guideItem, ui70050.finishShow);
                } 
                else 
                {
                    MonoMainScene.GuideUI.CloseGuide(this.guideItem);
                }
                break;
            // 70060 points at the shop's close button, ending the shop part of the flow.
            case 70060:
                var shop_ui70060 = UIBaseMgr.GetInstance().GetUI("GoldShopMainUI") as GoldShopMainUI;
                if (shop_ui70060 != null)
                {
                    MonoMainScene.GuideUI.Load(this.guideItem, shop_ui70060.closeBtn);
                } 
                else 
                {
                    MonoMainScene.GuideUI.CloseGuide(this.guideItem);
                }
                break;
            // 70080 moves on to the team button of the main screen.
            case 70080:
                var mian_ui70080 = UIBaseMgr.GetInstance().GetUI("GameMainBaseUI") as GameMainBaseUI; 
                if (mian_ui70080 != null)
                {
                    MonoMainScene.GuideUI.Load(this.guideItem, mian_ui70080.mainbtn.teambtn);
                } 
                else 
                {
                    MonoMainScene.GuideUI.CloseGuide(this.guideItem);
                }
                break;
            // 70090 to 70130 walk through TeamCardInfoUI and TeamSelectCardUI: change, pick a
            // card, confirm, close.
            case 70090:
                var ui70090 = UIBaseMgr.GetInstance().GetUI("TeamCardInfoUI") as TeamCardInfoUI;
                if (ui70090 != null)
                {
                    MonoMainScene.GuideUI.Load(this.guideItem, ui70090.changeBtn);
                } 
                else 
                {
                    MonoMainScene.GuideUI.CloseGuide(this.guideItem);
                }
                break;
            // Anchors to the game object of whichever card GetNoFightCard returns.
            case 70100:
                var ui70100 = UIBaseMgr.GetInstance().GetUI("TeamSelectCardUI") as TeamSelectCardUI;
                if (ui70100 != null)
                {
                    MonoMainScene.GuideUI.Load(this.guideItem, ui70100.GetNoFightCard().gameObject);
                } 
                else 
                {
                    MonoMainScene.GuideUI.CloseGuide(this.guideItem);
                }
                break;
            case 70110:
                var ui70110 = UIBaseMgr.GetInstance().GetUI("TeamSelectCardUI") as TeamSelectCardUI;
                if (ui70110 != null)
                {
                    MonoMainScene.GuideUI.Load(this.guideItem, ui70110.btn_ok);
                } 
                else 
                {
                    MonoMainScene.GuideUI.CloseGuide(this.guideItem);
                }
                break;
            case 70130:
                var ui70130 = UIBaseMgr.GetInstance().GetUI("TeamCardInfoUI") as TeamCardInfoUI;
                if (ui70130 != null)
                {
                    MonoMainScene.GuideUI.Load(this.guideItem, ui70130.closeBtn);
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
        // No step shows while DayRewardUI is open.
        if (UIBaseMgr.GetInstance().UIIsOpen("DayRewardUI"))
            return false;
        // A step with no condition text shows once the level and DayRewardUI gates pass.
        if (string.IsNullOrEmpty(this.guideItem.Condition))
        {
            return true;
        }
        
        switch (this.guideItem.Condition)
        {
            // The opening step needs the Pray function unlocked and TownMapUI open.
            case "祈福功能已开启":
                if (!Global.GetInstance().user.IsOpenFun(OpenFunType.Pray))
                    return false;
                return UIBaseMgr.GetInstance().UIIsOpen("TownMapUI"); // 会和UITOWN重叠故此再检查
            case "商城界面已打开":
                return UIBaseMgr.GetInstance().UIIsOpen("GoldShopMainUI");
            // Requires the prayer dialog to be the enabled part of the shop, not just the shop
            // open; a null shop returns false before prayDlg is touched.
            case "祈福界面已打开":
                var shop_ui1 = UIBaseMgr.GetInstance().GetUI("GoldShopMainUI") as GoldShopMainUI;
                if (shop_ui1 == null)
                    return false;
                return shop_ui1.prayDlg.Enabled;
            // Both the prayer dialog and the popup must be up, so closing either hides the step.
            case "祈福确认":
                var shop_ui2 = UIBaseMgr.GetInstance().GetUI("GoldShopMainUI") as GoldShopMainUI;
                if (shop_ui2 == null)
                    return false;
                return shop_ui2.prayDlg.Enabled && UIBaseMgr.GetInstance().UIIsOpen("UIBuyMessage");
            case "祈福获奖已开启":
                var shop_ui3 = UIBaseMgr.GetInstance().GetUI("GoldShopMainUI") as GoldShopMainUI;
                if (shop_ui3 == null)
                    return false;
                return shop_ui3.prayDlg.Enabled && UIBaseMgr.GetInstance().UIIsOpen("PrayRewardUI");
            case "阵容界面已打开":
                return UIBaseMgr.GetInstance().UIIsOpen("TeamCardInfoUI");
            case "阵容界面神将列表已打开":
                return UIBaseMgr.GetInstance().UIIsOpen("TeamSelectCardUI");
        }
        // Unmatched condition text is delegated to BaseGuide.
        return base.CheckCondition();
    }
}
