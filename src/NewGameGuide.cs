/*
 * Runs the longest step chain in the guide set. It covers equipping an item and swapping a card on
 * TeamCardInfoUI, the TeamSortUI controls, leaving UIBattleAccout, moving through CardLvUpUI and
 * SelectCardUI, claiming mail, and using a bag gift. Refresh first needs CheckCondition to pass,
 * then maps each step ID to the window and control the overlay should point at, and closes the
 * overlay whenever that window, or the list entry it needs, is absent. CheckCondition applies
 * extra gates only inside GameMainScene, then maps the step's Condition text to an open window, a
 * list mode, a task state or an inventory count.
 */
using UnityEngine;


public class NewGameGuide : BaseGuide
{
    public NewGameGuide(int guideid, int nowid)
    {
        GuideID = guideid;
        NowID = nowid;
    }

    public override void Refresh()
    {
        // Unlike the other guides, this closing path checks MonoMainScene.GuideUI for null first,
        // so a refresh while no overlay exists just returns.
        if (IsSleep || !CheckCondition())
        {
            if(MonoMainScene.GuideUI != null)
                MonoMainScene.GuideUI.CloseGuide(guideItem);
            return;
        }

        switch (NowID)
        {
            // 10015 and 10055 share one target, teambtn under taskMainBtn on GameMainBaseUI, so
            // the same control is highlighted at two points in the chain.
            case 10015:
            case 10055:
                {
                    GameMainBaseUI gmui = UIBaseMgr.GetInstance().GetUI("GameMainBaseUI") as GameMainBaseUI;
                    if (gmui != null)
                        MonoMainScene.GuideUI.Load(guideItem,gmui.taskMainBtn.teambtn);
                    else
                        MonoMainScene.GuideUI.CloseGuide(guideItem);
                }
                break;
            case 10020:
                {
                    // The target is the icon of the entry at index 0 of _equipshowlist, so that
                    // list must hold at least one entry when this step runs.
                    TeamCardInfoUI ttui = UIBaseMgr.GetInstance().GetUI("TeamCardInfoUI") as TeamCardInfoUI;
                    if (ttui != null)
                        MonoMainScene.GuideUI.Load(guideItem, ttui._equipshowlist[0].equipICO.gameObject);
                    else
                        MonoMainScene.GuideUI.CloseGuide(guideItem);
                }
                break;
            // GetFirstEquip's result is dereferenced for its gameObject, so the list must have a
            // first item once the window is open.
            case 10030:
                {
                    TeamSelectEquipUI tseui = UIBaseMgr.GetInstance().GetUI("TeamSelectEquipUI") as TeamSelectEquipUI;
                    if (tseui != null)
                        MonoMainScene.GuideUI.Load(guideItem, tseui.GetFirstEquip().gameObject);
                    else 
                        MonoMainScene.GuideUI.CloseGuide(guideItem);
                }
                break;
            // 10040 and 10090 both point at TeamCardInfoUI's close button.
            case 10040:
            case 10090:
                {
                    TeamCardInfoUI ttui = UIBaseMgr.GetInstance().GetUI("TeamCardInfoUI") as TeamCardInfoUI;
                    if (ttui != null)
                        MonoMainScene.GuideUI.Load(guideItem, ttui.closeBtn);
                    else
                        MonoMainScene.GuideUI.CloseGuide(guideItem);
                }
                break;
            // Steps 10060 to 10080 swap a card: the change button, then the first card in
            // TeamSelectCardUI, then that window's btn_ok.
            case 10060:
                {
                    TeamCardInfoUI ttui = UIBaseMgr.GetInstance().GetUI("TeamCardInfoUI") as TeamCardInfoUI;
                    if (ttui != null)
                        MonoMainScene.GuideUI.Load(guideItem, ttui.changeBtn);
                    else
                        MonoMainScene.GuideUI.CloseGuide(guideItem);
                }
                break;
            case 10070:
                {
                    TeamSelectCardUI tscui = UIBaseMgr.GetInstance().GetUI("TeamSelectCardUI") as TeamSelectCardUI;
                    if (tscui != null)
                        MonoMainScene.GuideUI.Load(guideItem, tscui.GetFirstCard().gameObject);
                    else
                        MonoMainScene.GuideUI.CloseGuide(guideItem);
                }
                break;
            case 10080:
                {
                    TeamSelectCardUI tscui = UIBaseMgr.GetInstance().GetUI("TeamSelectCardUI") as TeamSelectCardUI;
                    if (tscui != null)
                        MonoMainScene.GuideUI.Load(guideItem, tscui.btn_ok);
                    else
                        MonoMainScene.GuideUI.CloseGuide(guideItem);
                }
                break;
            // 10105 points at the entry at index 0 of matrixSelectList, and 10110 at clickFight in
            // the same TeamSortUI.
            case 10105:
                {
                    TeamSortUI tsui = UIBaseMgr.GetInstance().GetUI("TeamSortUI") as TeamSortUI;
                    if (tsui != null)
                        MonoMainScene.GuideUI.Load(guideItem, tsui.matrixSelectList[0].gameObject);
                    else
                        MonoMainScene.GuideUI.CloseGuide(guideItem);
                }
                break;
            case 10110:
                {
                    TeamSortUI tsui = UIBaseMgr.GetInstance().GetUI("TeamSortUI") as TeamSortUI;
                    if (tsui != null)
                        MonoMainScene.GuideUI.Load(guideItem, tsui.clickFight);
                    else
                        MonoMainScene.GuideUI.CloseGuide(guideItem);
                }
                break;
            // Anchors on BtnBack of UIBattleAccout; the window only has to be registered here,
            // while CheckCondition's result-screen case also tests battleAccount.
            case 10125:
                {
                    UIBattleAccout baui = UIBaseMgr.GetInstance().GetUI("UIBattleAccout") as UIBattleAccout;
                    if (baui != null)
                        MonoMainScene.GuideUI.Load(guideItem, baui.BtnBack);
                    else
                        MonoMainScene.GuideUI.CloseGuide(guideItem);
                }
                break;
            // 10127 uses backBtn from the same taskMainBtn group that holds the team button.
            case 10127:
                {
                    GameMainBaseUI gmui = UIBaseMgr.GetInstance().GetUI("GameMainBaseUI") as GameMainBaseUI;
                    if (gmui != null)
                        MonoMainScene.GuideUI.Load(guideItem, gmui.taskMainBtn.backBtn);
                    else
                        MonoMainScene.GuideUI.CloseGuide(guideItem);
                }
                break;
            // 10135 opens the card part from the TownMapItemType.xiuxiantan town button; steps
            // 10140 to 10200 then move between CardLvUpUI and SelectCardUI.
            case 10135:
                {
                    TownMapUI tui = UIBaseMgr.GetInstance().GetUI("TownMapUI") as TownMapUI;
                    if (tui != null)
                        MonoMainScene.GuideUI.Load(guideItem, tui.GetTownBtn(TownMapItemType.xiuxiantan));
                    else
                        MonoMainScene.GuideUI.CloseGuide(guideItem);
                }
                break;
            case 10140:
                {
                    CardLvUpUI clui = UIBaseMgr.GetInstance().GetUI("CardLvUpUI") as CardLvUpUI;
                    if (clui != null)
                        MonoMainScene.GuideUI.Load(guideItem, clui.needSelectShow);
                    else
                        MonoMainScene.GuideUI.CloseGuide(guideItem);
                }
                break;
            // 10150 and 10170 do the same lookup, the first card in SelectCardUI, so only the step
            // ID separates them here.
            case 10150:
                {
                    SelectCardUI scui = UIBaseMgr.GetInstance().GetUI("SelectCardUI") as SelectCardUI;
                    if (scui != null)
                        MonoMainScene.GuideUI.Load(guideItem, scui.GetFirstCard().gameObject);
                    else
                        MonoMainScene.GuideUI.CloseGuide(guideItem);
                }
                break;
            // Anchors on the slot at index 0 of _cardshowlist rather than on a button.
            case 10160:
                {
                    CardLvUpUI clui = UIBaseMgr.GetInstance().GetUI("CardLvUpUI") as CardLvUpUI;
                    if (clui != null)
                        MonoMainScene.GuideUI.Load(guideItem, clui._cardshowlist[0].gameObject);
                    else
                        MonoMainScene.GuideUI.CloseGuide(guideItem);
                }
                break;
            case 10170:
                {
                    SelectCardUI scui = UIBaseMgr.GetInstance().GetUI("SelectCardUI") as SelectCardUI;
                    if (scui != null)
                        MonoMainScene.GuideUI.Load(guideItem, scui.GetFirstCard().gameObject);
                    else
                        MonoMainScene.GuideUI.CloseGuide(guideItem);
                }
                break;
            // 10180 points at SelectCardUI's enterBtn, then 10190 and 10200 use CardLvUpUI's
            // enterBtn and closeBtn.
            case 10180:
                {
                    SelectCardUI scui = UIBaseMgr.GetInstance().GetUI("SelectCardUI") as SelectCardUI;
                    if (scui != null)
                        MonoMainScene.GuideUI.Load(guideItem, scui.enterBtn);
                    else
                        MonoMainScene.GuideUI.CloseGuide(guideItem);
                }
                break;
            case 10190:
                {
                    CardLvUpUI clui = UIBaseMgr.GetInstance().GetUI("CardLvUpUI") as CardLvUpUI;
                    if (clui != null)
                        MonoMainScene.GuideUI.Load(guideItem, clui.enterBtn);
                    else
                        MonoMainScene.GuideUI.CloseGuide(guideItem);
                }
                break;
            case 10200:
                {
                    CardLvUpUI clui = UIBaseMgr.GetInstance().GetUI("CardLvUpUI") as CardLvUpUI;
                    if (clui != null)
                        MonoMainScene.GuideUI.Load(guideItem, clui.closeBtn);
                    else
                        MonoMainScene.GuideUI.CloseGuide(guideItem);
                }
                break;
            // Steps 10220 to 10250 cover mail: emailBtn in the userinfo bar, the first mail row,
            // btnGet in UIEmailView, then the list's close button.
            case 10220:
                {
                    GameMainBaseUI gmui = UIBaseMgr.GetInstance().GetUI("GameMainBaseUI") as GameMainBaseUI;
                    if (gmui != null)
                        MonoMainScene.GuideUI.Load(guideItem, gmui.userinfo.emailBtn);
                    else
                        MonoMainScene.GuideUI.CloseGuide(guideItem);
                }
                break;
            case 10230:
                {
                    UIEmailList euil = UIBaseMgr.GetInstance().GetUI("UIEmailList") as UIEmailList;
                    if (euil != null)
                    {
                        // A null first email closes the overlay, just as a missing window does.
                        UIEmailItem itemui = euil.GetFirstEmail();
                        if(itemui != null)
                            MonoMainScene.GuideUI.Load(guideItem, itemui.gameObject);
                        else 
                            MonoMainScene.GuideUI.CloseGuide(guideItem);
                    }
                    else
                        MonoMainScene.GuideUI.CloseGuide(guideItem);
                }
                break;
            case 10240:
                {
                    UIEmailView euiv = UIBaseMgr.GetInstance().GetUI("UIEmailView") as UIEmailView;
                    if (euiv != null)
                        MonoMainScene.GuideUI.Load(guideItem, euiv.btnGet);
                    else
                        MonoMainScene.GuideUI.CloseGuide(guideItem);
                }
                break;
            case 10250:
                {
                    UIEmailList euil = UIBaseMgr.GetInstance().GetUI("UIEmailList") as UIEmailList;
                    if (euil != null)
                    {
                        MonoMainScene.GuideUI.Load(guideItem, euil.closeBtn);
                    }
                    else
                        MonoMainScene.GuideUI.CloseGuide(guideItem);
                }
                break;
            // Steps 10270 to 10300 cover the bag: the TownMapItemType.chucun town button, the tab
            // at index 2 of BagMainUI.TabList (the third one), a gift's use button in UIBagOther,
            // then BagMainUI's close button.
            case 10270:
                {
                    TownMapUI tui = UIBaseMgr.GetInstance().GetUI("TownMapUI") as TownMapUI;
                    if (tui != null)
                        MonoMainScene.GuideUI.Load(guideItem, tui.GetTownBtn(TownMapItemType.chucun));
                    else
                        MonoMainScene.GuideUI.CloseGuide(guideItem);
                }
                break;
            case 10280:
                {
                    BagMainUI bagui = UIBaseMgr.GetInstance().GetUI("BagMainUI") as BagMainUI;
                    if (bagui != null)
                        MonoMainScene.GuideUI.Load(guideItem, bagui.TabList[2].DoActiveBtn);
                    else
                        MonoMainScene.GuideUI.CloseGuide(guideItem);
                }
                break;
            case 10290:
                {
                    UIBagOther otherui = UIBaseMgr.GetInstance().GetUI("UIBagOther") as UIBagOther;
                    if (otherui != null)
                    {
                        // As with mail, a null first gift closes the overlay rather than anchoring
                        // it to nothing.
                        UIBagFragItem uitem = otherui.GetFirstGift();
                        if(uitem != null)
                            MonoMainScene.GuideUI.Load(guideItem, uitem.btnUse);
                        else
                            MonoMainScene.GuideUI.CloseGuide(guideItem);
                    }
                    else
                        MonoMainScene.GuideUI.CloseGuide(guideItem);
                }
                break;
            case 10300:
                {
                    BagMainUI bagui = UIBaseMgr.GetInstance().GetUI("BagMainUI") as BagMainUI;
                    if (bagui != null)
                        MonoMainScene.GuideUI.Load(guideItem, bagui.closeBtn);
                    else
                        MonoMainScene.GuideUI.CloseGuide(guideItem);
                }
                break;
            // IDs with no case here load the overlay without an anchor.
            default:
                MonoMainScene.GuideUI.Load(guideItem);
                break;
        }
    }

    public override bool CheckCondition()
    {
        //是否符合等级要求
        if (!IsOpenLv(Global.GetInstance().user.lv))
            return false;


        // These gates apply only when the current scene object is a GameMainScene; in any other
        // scene, only the level check runs before the Condition switch.
        if(MonoMainScene.mono is GameMainScene)
        {
            // Any of the three dialogue or reward windows being open, or talkLvUp being set, hides
            // every step in this scene, even ones with empty Condition.
            if (UIBaseMgr.GetInstance().UIIsOpen("DayRewardUI") || UIBaseMgr.GetInstance().UIIsOpen("TaskTalkUI") || UIBaseMgr.GetInstance().UIIsOpen("NewNpcTalkUI") || Global.GetInstance().talkLvUp)
                return false;

            //如果有升级界面 不显示
            RewardUI rrui = UIBaseMgr.GetInstance().GetUI("RewardUI") as RewardUI;
            // A registered RewardUI alone does not block; only an active maskShow does.
            if (rrui != null && rrui.maskShow.activeSelf)
                return false;
        }

        // An empty or null Condition passes once the gates above allow it.
        if (string.IsNullOrEmpty(guideItem.Condition))
            return true;

        switch (guideItem.Condition)
        {
            case "背包里有装备":
                // Requires a current main task in the TaskState.Now state; usertask and the task
                // are each checked for null before State is read, and then equipcards needs at
                // least one entry.
                if (Global.GetInstance().usertask == null || Global.GetInstance().usertask.GetMainTask() == null || Global.GetInstance().usertask.GetMainTask().State != TaskState.Now)
                    return false;
                return Global.GetInstance().equipcards.Count > 0;
            case "阵容界面已打开":
                return UIBaseMgr.GetInstance().UIIsOpen("TeamCardInfoUI");
            case "装备列表已打开":
                return UIBaseMgr.GetInstance().UIIsOpen("TeamSelectEquipUI");
            case "背包里有神将":
                if (Global.GetInstance().usertask == null || Global.GetInstance().usertask.GetMainTask() == null || Global.GetInstance().usertask.GetMainTask().State != TaskState.Now)
                    return false;
                // Uses the same task test as the equipment case, but rolecards needs more than one
                // entry: with exactly 1 card this returns false, and with 2 it returns true.
                return Global.GetInstance().rolecards.Count > 1;
            case "阵容界面神将列表已打开":
                return UIBaseMgr.GetInstance().UIIsOpen("TeamSelectCardUI");
            case "阵法界面已打开":
                return UIBaseMgr.GetInstance().UIIsOpen("TeamSortUI");
            case "结算界面已打开":
                {
                    // The result window must exist and its battleAccount object must be active,
                    // not just registered.
                    UIBattleAccout baui = UIBaseMgr.GetInstance().GetUI("UIBattleAccout") as UIBattleAccout;
                    if (baui == null)
                        return false;
                    return baui.battleAccount.activeSelf;
                }
            case "修仙坛界面已打开":
                // Needs CardLvUpMainUI open and the CardLvUpUI tab Enabled; the tab is fetched as
                // UIBaseTab, so a missing or differently typed object returns false.
                if (!UIBaseMgr.GetInstance().UIIsOpen("CardLvUpMainUI"))
                    return false;
                {
                    UIBaseTab ct = UIBaseMgr.GetInstance().GetUI("CardLvUpUI") as UIBaseTab;
                    if (ct == null)
                        return false;
                    return ct.Enabled;
                }
            // This case and the next share SelectCardUI and differ only in selectType, Once here
            // and SwallowCard there, so the same window satisfies one step or the other depending
            // on its mode.
            case "修仙坛界面神将列表已打开":
                {
                    SelectCardUI sui = UIBaseMgr.GetInstance().GetUI("SelectCardUI") as SelectCardUI;
                    if (sui == null)
                        return false;
                    return sui.selectType == CardSelectType.Once;
                }
            case "修仙坛界面升级材料列表已打开":
                {
                    SelectCardUI sui = UIBaseMgr.GetInstance().GetUI("SelectCardUI") as SelectCardUI;
                    if (sui == null)
                        return false;
                    return sui.selectType == CardSelectType.SwallowCard;
                }
            case "已选择升级神将":
                {
                    // True once CardLvUpUI reports a selected card through IsSelectCard.
                    CardLvUpUI clui = UIBaseMgr.GetInstance().GetUI("CardLvUpUI") as CardLvUpUI;
                    if (clui == null)
                        return false;
                    return clui.IsSelectCard();
                }
            case "玩家达到5级":
                // Compares user.lv with the literal 5 and also needs TaskMapUI open; at level 4
                // this returns false whatever windows are open.
                if (Global.GetInstance().user.lv < 5)
                    return false;
                return UIBaseMgr.GetInstance().UIIsOpen("TaskMapUI");
            // The remaining cases only test whether one named window is open.
            case "邮箱界面已打开":
                return UIBaseMgr.GetInstance().UIIsOpen("UIEmailList");
            case "我的邮件已打开":
                return UIBaseMgr.GetInstance().UIIsOpen("UIEmailView");
            case "仓库界面已打开":
                return UIBaseMgr.GetInstance().UIIsOpen("BagMainUI");
            case "其他列表已打开":
                return UIBaseMgr.GetInstance().UIIsOpen("UIBagOther");
            // Unknown Condition text is passed to BaseGuide.CheckCondition.
            default:
                return base.CheckCondition();
        }
    }
}
