/*
 * Detail window for one copy level, with fight, count reset and raid actions. OnTryOpen takes the
 * level from the first argument or falls back to the last remembered level. Refresh then fills in
 * the enemy, rewards, star goals and buttons. Fighting hands the level to the team sort window,
 * while resetting and raiding send server requests and, on failure, reload star info and redraw.
 * Full lingyu points and locked bosses stop or redirect each action before any request.
 */
using UnityEngine;
using System.Collections.Generic;
using Debug = UnityEngine.Debug;

public class CopyLevelInfoUI : UIBase
{
    private const int MAX_SINGLE_RAIDS_COUNT = 5;

    public UICardICO enemyIco;
    public UILabel enemyName;
    public UILabel decSp;
    public UILabel fightCount;
    public CopyStarCog starInfo;

    public UILabel rewardMoney;
    public UILabel rewardExp;
    public List<CopyRewardItemCog> rewardIconList;

    public CopyStarCog star2Info;
    public UILabel star2ComplateInfo;

    public CopyStarCog star3Info;
    public UILabel star3ComplateInfo1;
    public UILabel star3ComplateInfo2;

    public UILabel achievementRewardNum;
    public UISprite achievementRewardImg;

    public UILabel raidsCount;

    public GameObject resetCountBtn;
    public GameObject fightBtn;
    public GameObject raidsBtn;

    public TeamSortMainUI sortMainUI;

    public ResetCopyLevelTips resetTips;
    public ClearCopyTips clearTips;
    public UIBuyMessage noResetTips;

    public UICopyLiYuMessage copyLiYuMessage;

    private CopyLevelData _copyLevelData;
    
    /// <summary>
    /// Shorthand for the shared user copy state that holds the reset and raid counts and limits.
    /// </summary>
    private UserCopy userCopy
    {
        get
        {
            return Global.GetInstance().usercopy;
        }
    }

    protected override void Awake()
    {
        base.Awake();
        UIEventListener.Get(fightBtn).onClick = OnFight;
        UIEventListener.Get(resetCountBtn).onClick = OnResetCount;
        UIEventListener.Get(raidsBtn).onClick = OnRaids;
    }
    
    private void OnFight(GameObject obj)
    {
        // A boss level needs its chapter's IsOpenBoss before it can be fought.
        if (_copyLevelData.isBoss && !_copyLevelData.father.IsOpenBoss)
        {
            UIAlter.ShowInfo("当前副本所有关卡三星才可挑战");
            return;
        }

        GuideMgr.GetInstance().SendGuideMsg("点击关卡开始战斗");

        // With no fights left, the fight action becomes the reset flow.
        if (_copyLevelData.FightCountLimit <= 0)
        {
            OnResetCount(null);
            return;
        }

        // At or above the lingyu cap, a two-way prompt appears. The first choice hides this window
        // and opens the skill panel on its pet tab; the second fights anyway.
        if(Global.GetInstance().user.lingYuPoint >= Global.GetInstance().gameConfigData.MaxLingYu)
        {
            copyLiYuMessage.message = "您的灵玉点已满，无法继续获得\n是否继续战斗？";
            copyLiYuMessage.Load(() => {
                GameMainScene main = MonoMainScene.GetNowScene<GameMainScene>();
                if (main != null)
                {
                    this.SetShow(false);
                    main.SetSkillUIShow(true, false, SkillUIState.SkillPet);
                }
            }, () => {
                // The target level is stored globally before the team sort window opens. This
                // window hides only once that window is ready.
                Global.GetInstance().AttackCopyLevel = _copyLevelData;
                sortMainUI.TryOpen(true, (ui) => 
                {
                    SetShow(false);
                    ui.SetShow(true);
                });
            });
        }
        else
        {
            Global.GetInstance().AttackCopyLevel = _copyLevelData;
            sortMainUI.TryOpen(true, (ui) => 
            {
                SetShow(false);
                ui.SetShow(true);
            });
        }
    }
    
    private void OnResetCount(GameObject obj)
    {
        if (_copyLevelData.isBoss && !_copyLevelData.father.IsOpenBoss)
        {
            UIAlter.ShowInfo("当前副本所有关卡三星才可挑战");
            return;
        }

        // With no resets left, a dialog offers the gold shop, which is skipped when the VIP level
        // is already at max.
        if(userCopy.ResetCount <= 0)
        {
            noResetTips.LoadNoResetCopyFight(() => 
            {
                noResetTips.Close();
                if (!Global.GetInstance().vipData.IsMax(Global.GetInstance().user.viplv))
                {
                    MonoMainScene.GetNowScene<GameMainScene>().SetGoldShopUIShow(true, GoldShopDlgShowState.AddGold);
                }
            });

            return;
        }

        resetTips.LoadReset(userCopy.ResetGold, () => 
        {
            // Gold is checked after confirmation. When it is short, closing the prompt leads to
            // the gold purchase flow and no request is sent.
            if(!Global.GetInstance().user.CanDecGold(userCopy.ResetGold))
            {
                resetTips.Close(
                    () => 
                    {
                        InfoUIHelper.BuyGlod(null);
                    }
                );
                return;
            }

            resetTips.Close();

            UIAlter.Open();
            NetManager.ResetBossCount(MonoMainScene.mono, _copyLevelData.nowid, (NetReceive receive) => 
            {
                UIAlter.Close();

                if (receive.isComplate)
                {
                    // On success, the reply body replaces the level's star and count data; on
                    // failure, the whole chapter's star info is reloaded instead.
                    _copyLevelData.copyStar.Deserialize(receive.body);
                    Refresh();
                }
                else
                {
                    UIAlter.Open();
                    CopyMgr.GetInstance().LoadCopyStarInfo(_copyLevelData.father, true, (loadok) => 
                    {
                        UIAlter.Close();
                        if (loadok)
                        {
                            Refresh();
                        }
                    });
                }
            });
        });
    }
    
    private void OnRaids(GameObject obj)
    {
        // With no raids left, the same shop offer as for resets is shown.
        if (userCopy.RaidsLimit <= 0)
        {
            noResetTips.LoadNoRaidsFight(() =>
            {
                noResetTips.Close();
                if (!Global.GetInstance().vipData.IsMax(Global.GetInstance().user.viplv))
                {
                    MonoMainScene.GetNowScene<GameMainScene>().SetGoldShopUIShow(true, GoldShopDlgShowState.AddGold);
                }
            });

            return;
        }
        if (Global.GetInstance().user.lingYuPoint >= Global.GetInstance().gameConfigData.MaxLingYu)
        {
            copyLiYuMessage.message = "您的灵玉点已满，无法继续获得\n是否继续扫荡？";
            copyLiYuMessage.Load(() => {
                GameMainScene main = MonoMainScene.GetNowScene<GameMainScene>();
                if (main != null)
                {
                    this.SetShow(false);
                    main.SetSkillUIShow(true, false, SkillUIState.SkillPet);
                }
            }, ()=>
            {
                clearTips.LoadClear(userCopy.RaidsLimit, () =>
                {
                    ClearCopy(1);
                }, () => 
                {
                    // The multi-raid choice is capped at 5 and at the level's remaining fights;
                    // for example, 3 fights left gives 3 raids.
                    ClearCopy(Mathf.Min(5, _copyLevelData.FightCountLimit));
                });
            }
            );
        }
        else
        {
            clearTips.LoadClear(userCopy.RaidsLimit, () =>
            {
                ClearCopy(1);
            }, () => 
            {
                ClearCopy(Mathf.Min(5, _copyLevelData.FightCountLimit));
            });
        }
    }

    private void ClearCopy(int count)
    {
        // Raiding more than once needs VIP level 3.
        if(count > 1 && Global.GetInstance().user.viplv < 3)
        {
            UIAlter.ShowInfo("VIP等级3开启");
            clearTips.Close();
            return;
        }
        // A full bag or too little sp aborts. The sp needed is decsp times count; for example, 6
        // per raid times 5 raids needs 30.
        if(InfoUIHelper.BagCountView() || !InfoUIHelper.HasSP(_copyLevelData.decsp * count))
        {
            clearTips.Close();
            return;
        }
        UIAlter.Open();
        clearTips.Close();
        InfoUIHelper.InfoRaidAccout();
        UIAlter.Open();
        NetManager.RaidsCopyLevel(MonoMainScene.mono, _copyLevelData.nowid, count, (receive) => 
        {
            if(receive.isComplate)
            {
                // The window hides while the raid result shows, and it comes back on close unless
                // InfoUIHelper.HasOpenFun reports true.
                gameObject.SetActive(false);
                UIAlter.Close();

                // Star data comes from the powerPointDto part of the reply, and the raid tally is
                // advanced by count before the labels redraw.
                _copyLevelData.copyStar.Deserialize(new MiniJsonData(receive.body["powerPointDto"]));
                Raidfield r = new Raidfield(receive.body);
                InfoUIHelper.ShowRaidAccout(r, () =>
                {
                    if(!InfoUIHelper.HasOpenFun())
                    {
                        gameObject.SetActive(true);
                    }
                });
                userCopy.RaidsCount += count;
                RefreshInfo();
                RefreshBtn();
            }
            else
            {
                UIAlter.Open();
                // On failure, star info and then user copy data are reloaded in turn, and the
                // window redraws only if both succeed.
                CopyMgr.GetInstance().LoadCopyStarInfo(_copyLevelData.father, true, (loadok) =>
                {
                    if (loadok)
                    {
                        Global.GetInstance().usercopy.LoadUserCopy(MonoMainScene.mono, 
                            (loadok2) => 
                            {
                                if(loadok2)
                                {
                                    UIAlter.Close();
                                    Refresh();
                                }
                                else
                                {
                                    UIAlter.OpenFail();
                                }
                            });
                    }
                    else
                    {
                        UIAlter.OpenFail();
                    }
                });
            }
        });
    }

    private void Refresh()
    {
        RefreshInfo();
        RefreshReward();
        RefreshStar();
        RefreshBtn();
    }

    private void RefreshInfo()
    {
        RoleCard ico = new RoleCard(int.Parse(_copyLevelData.icon));
        enemyIco.Load(ico);
        enemyName.text = _copyLevelData.levelname;
        decSp.text = _copyLevelData.decsp.ToString();
        fightCount.text = _copyLevelData.ToFightCountString();

        raidsCount.text = userCopy.RaidsLimit.ToString();

        starInfo.SetStar(_copyLevelData.StarCount);
    }

    private void RefreshReward()
    {
        // Server rates of zero or less fall back to 1, so the base reward is shown.
        float moneyrate = ServerNoteInfo.GetCopyGold(_copyLevelData.nowid);
        if(moneyrate <= 0)
        {
            moneyrate = 1;
        }

        float exprate = ServerNoteInfo.GetCopyExp(_copyLevelData.nowid);
        if(exprate <= 0)
        {
            exprate = 1;
        }

        // Exp is the base times (1 plus level over 20), truncated to int, then multiplied by the
        // rate. For example, base 100 at level 40 gives 300, and a rate of 1.5 shows 450.
        rewardExp.text = (int)(_copyLevelData.RewardExp * (1 + Global.GetInstance().user.lv / 20f)) * exprate + "";
        rewardMoney.text = (_copyLevelData.RewardMoney * moneyrate).ToString();

        var rewardicolist = _copyLevelData.RewardItem;

        // Slots beyond the reward list are hidden, and rewards beyond the slot count are not
        // shown.
        for (int i = 0; i < rewardIconList.Count; i++)
        {
            CopyRewardItemCog iconcog = rewardIconList[i];

            if (i < rewardicolist.Count)
            {
                iconcog.gameObject.SetActive(true);
                iconcog.SetInfo(rewardicolist[i]);
            }
            else
            {
                iconcog.gameObject.SetActive(false);
            }
        }
    }

    private void RefreshStar()
    {
        // Each goal's stars light only once that goal is reached; for example, StarCount 2 shows
        // two stars on the second goal and none on the third.
        star2Info .SetStar(_copyLevelData.StarCount > 1 ? 2 : 0);
        star3Info.SetStar(_copyLevelData.StarCount > 2 ? 3 : 0);

        star2ComplateInfo.text = _copyLevelData.Star2TarghtInfo;
        star3ComplateInfo1.text = _copyLevelData.Star3TarghtInfo1;
        star3ComplateInfo2.text = _copyLevelData.Star3TarghtInfo2;

        achievementRewardNum.text = _copyLevelData.AchievementReward.ToString();
        achievementRewardImg.spriteName = RewardCode.ToIconString(_copyLevelData.AchievementRewardType);
        achievementRewardImg.MakePixelPerfect();
    }

    private void RefreshBtn()
    {
        // Exactly one of fight and reset is visible, chosen by the remaining fight count.
        if(_copyLevelData.FightCountLimit > 0)
        {
            fightBtn.SetActive(true);
            resetCountBtn.SetActive(false);
        }
        else
        {
            fightBtn.SetActive(false);
            resetCountBtn.SetActive(true);
        }
    }

    protected override void OnTryOpen(object[] objs, opencallback callback)
    {
        // A null first argument reopens the last remembered level. Otherwise the argument must be
        // a CopyLevelData, or the cast yields null.
        if(objs[0] == null)
        {
            _copyLevelData = Global.GetInstance().usercopy.lastCopyLevel;
        }
        else
        {
            _copyLevelData = objs[0] as CopyLevelData;
        }

        // Refresh runs before the base open so the window is already filled when it is shown.
        Refresh();
        base.OnTryOpen(objs, callback);

    }

    public bool IsNowLevel(int id)
    {
        return _copyLevelData.nowid == id;
    }
}
