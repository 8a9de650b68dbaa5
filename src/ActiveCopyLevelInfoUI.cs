/*
 * Shows the detail panel for one level of an activity copy and starts a fight from it. OnTryOpen
 * picks the level (the passed argument, or the user copy's lastCopyLevel when that argument is
 * null) and stores it in _copyLevelData. It then fills the enemy, cost, count and reward widgets
 * before the base open runs. The fight button checks the player level and the remaining fight
 * count of the selected active copy, and may ask for confirmation through copyLiYuMessage. It then
 * sets Global's AttackCopyLevel and opens the team sort UI, hiding this panel only once that UI
 * has opened.
 */
using UnityEngine;
using System.Collections.Generic;

public class ActiveCopyLevelInfoUI : UIBase
{

    private UserCopy userCopy
    {
        get
        {
            return Global.GetInstance().usercopy;
        }
    }

    public UICardICO enemyIco;
    public UILabel enemyName;
    public UILabel decSp;

    public UILabel fightCount;
    public UILabel rewardMoney;
    public UILabel rewardExp;
    public UILabel copyInfo;
    public List<CopyRewardItemCog> rewardIconList;
    public GameObject fightBtn;
    public TeamSortMainUI sortMainUI;
    public UICopyLiYuMessage copyLiYuMessage;

    private CopyLevelData _copyLevelData;

    protected override void Awake()
    {
        base.Awake();
        UIEventListener.Get(fightBtn).onClick = OnFight;

    }


    void OnFight(GameObject obj)
    {

        // Level gate: while the user's lv is below openlevel the fight is refused. For example,
        // openlevel 30 with lv 29 shows the required level and returns before the guide message or
        // the count check.
        if (_copyLevelData.openlevel > Global.GetInstance().user.lv)
        {
            UIAlter.ShowInfo("需要" + _copyLevelData.openlevel + "级才能挑战");
            return;
        }
        GuideMgr.GetInstance().SendGuideMsg("点击关卡开始战斗");
        // The remaining count comes from usercopy.selectActiveCopy, not from _copyLevelData, so it
        // applies to whichever active copy is currently selected; zero or less blocks the fight.
        if (Global.GetInstance().usercopy.selectActiveCopy.LastFightCount <= 0)
        {
            UIAlter.ShowInfo("本日挑战次数已用完!");
            return;
        }
        //开启灵域
        if (Global.GetInstance().usercopy.selectActiveCopy.CopyID == 2106 && Global.GetInstance().user.lingYuPoint >= Global.GetInstance().gameConfigData.MaxLingYu)
        {
            // Only for CopyID 2106 with lingYuPoint at or above gameConfigData.MaxLingYu is a
            // confirmation shown first. Its first callback opens the pet page of the main scene's
            // skill UI, and its second runs the same fight path as the else branch.
            copyLiYuMessage.message = "您的灵玉点已满，无法继续获得\n是否继续战斗？";
            copyLiYuMessage.Load(() =>
                {//领悟宠技能
                    GameMainScene main = MonoMainScene.GetNowScene<GameMainScene>();
                    if (main != null)
                    {
                        main.SetSkillUIShow(true, true, SkillUIState.SkillPet);
                    }
                }, () =>
                {
                    //开始进入战斗
                    Global.GetInstance().AttackCopyLevel = _copyLevelData;
                    // AttackCopyLevel is set before the sort UI opens, and this panel hides itself
                    // only inside the callback, after the sort UI has finished opening.
                    sortMainUI.TryOpen(false, ui =>
                    {
                        SetShow(false);
                        ui.SetShow(true);
                    });
                }, true);
        }
        else
        {
            //开始进入战斗
            Global.GetInstance().AttackCopyLevel = _copyLevelData;
            sortMainUI.TryOpen(false, ui =>
            {
                SetShow(false);
                ui.SetShow(true);
            });
        }
    }
    private void Refresh()
    {
        RefreshInfo();
        RefreshReward();
    }

    void RefreshInfo()
    {
        //怪物信息
        RoleCard card = new RoleCard(int.Parse(_copyLevelData.icon));
        // The level's icon string is parsed as an integer card id, so it must hold digits only or
        // int.Parse throws.
        enemyIco.Load(card);
        enemyName.text = _copyLevelData.levelname;

        decSp.text = _copyLevelData.decsp.ToString();

        // The count text comes from the selected active copy, the same object the fight button
        // checks.
        fightCount.text = Global.GetInstance().usercopy.selectActiveCopy.ToFightCountString();
        copyInfo.text = _copyLevelData.levelinfo;//副本信息

    }

    /// <summary>
    /// 初始化副本奖励信息
    /// </summary>
    void RefreshReward()
    {
        //返回物品
        rewardExp.text = (int)(_copyLevelData.RewardExp * (1 + Global.GetInstance().user.lv / 20f)) + "" ;
        // Money is shown as stored, unlike experience just above, which is scaled by 1 + lv/20 and
        // truncated to int: RewardExp 100 at lv 40 gives 300, and at lv 10 gives 150.
        rewardMoney.text = _copyLevelData.RewardMoney.ToString();

        //奖励卡片显示
        List<ICard> cards = _copyLevelData.RewardItem;
        // The number of icon slots is fixed by the scene. The first cards.Count slots show a card
        // and the rest are hidden; cards beyond the slot count are not displayed.
        for (int i = 0; i < rewardIconList.Count; i++)
        {
            CopyRewardItemCog charAttrCardCog = rewardIconList[i];
            if (i < cards.Count)
            {
                charAttrCardCog.gameObject.SetActive(true);
                charAttrCardCog.SetInfo(cards[i]);
            }
            else
            {
                charAttrCardCog.gameObject.SetActive(false);
            }
        }
    }

    protected override void OnTryOpen(object[] objs, opencallback callback)
    {
        // objs[0] is read with no length check, so callers pass at least one argument; a null
        // argument reopens the last level.
        if (objs[0] == null)
        {//刷新自动跳上次的
            _copyLevelData = Global.GetInstance().usercopy.lastCopyLevel;
        }
        else
        {//刷新新的关卡
            _copyLevelData = objs[0] as CopyLevelData;
        }
        // Refresh runs before base.OnTryOpen so every label is filled before the panel is shown.
        Refresh();

        base.OnTryOpen(objs, callback);
    }

    public bool IsNowLevel(int id)
    {
        // Compares against the nowid of the level loaded by the latest OnTryOpen.
        return _copyLevelData.nowid == id;
    }
}
