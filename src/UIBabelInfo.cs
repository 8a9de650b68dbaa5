/*
 * Main tower screen. It loads the floor background and the tower data at the same time, draws
 * level, star points, prestige and the current floor, and routes to the fight, hire and sort
 * panels. OnTryOpen starts both loads, and LoadInfo finishes opening only once both flags are set.
 * SetState picks one of three displays: a pending floor reward, the end of the tower, or the enemy
 * line-up. ReadyFight shows the pre-fight message, whose buttons open other panels after a short
 * masked delay.
 */
using System.Collections.Generic;
using UnityEngine;
public class UIBabelInfo : UIBase
{
    private static OnBack aie;
    protected OpenFunType FunType = OpenFunType.Babel;

    /// <summary>
    /// Once true, later opens skip the feature-unlock check.
    /// </summary>
    public bool IsOpen = false;
    public UIBackground uiBG;
    public UILabel labLevel;
    public GameObject goNoStar;
    public GameObject goStarPoint;
    public UILabel labStarPoint;
    public UILabel labPrestige;
    public UILabel labTeamPower;
    public UIBabelBoss uiBabelBoss;
    public UIBabelEnemy[] uiBabelEnemys;

    public GameObject btnBabelFight;
    public GameObject btnRentHire;
    public GameObject btnConvert;

    public UIBabelFightMainUI uiBabelFight;
    public UIRentHireMain uiRentHire;
    public BabelTeamSortUI uiTeamSort;
    public UIBabelMessage uiMessage;

    public GameObject goEnemy;
    public BabelBagEffect goReward;
    public GameObject goEnd;

    public GameObject btnRefersh;
    public UIMessage uiRMessage;
    public string strTitel = "第 {0} 层";
    /// <summary>
    /// The two halves of the open handshake; LoadInfo needs both and clears them when it goes
    /// ahead.
    /// </summary>
    private bool isBGOK;
    private bool isNetOK;

    /// <summary>
    /// Read by the fight and hire containers when they are disabled. ReadyFight clears it while the
    /// message is up, and the team, equip and hire buttons set it before switching panels.
    /// </summary>
    public bool autoOpenMsg;
    /// <summary>
    /// Marks that a failed data load should move the window state back; the first failure uses it
    /// up.
    /// </summary>
    private bool _tryOpenRefresh = false;
    protected override void OnTryOpen(object[] objs, opencallback callback)
    {
        // Feature gate: on the first open, a locked feature fails the open and returns.
        if (!IsOpen && !InfoUIHelper.IsOpenFun(FunType))
        {
            OnOpenFail(objs, callback);
            InfoUIHelper.FailState();
            return;
        }
        IsOpen = true;

        _tryOpenRefresh = true;
        isBGOK = false;
        isNetOK = false;

        // The boss view works as the fight button.
        UIEventListener.Get(uiBabelBoss.gameObject).onClick = ReadyFight;

        // Background and data load at the same time; whichever finishes second lets LoadInfo
        // complete the open.
        uiBG.LoadDynamicSprite(MonoMainScene.mono, () =>
        {
            isBGOK = true;
            LoadInfo(callback);
        });
        Trace.LogWarning("OnTryOpen");
        BabelDataManager.GetBabelInfo((isfinish) =>
        {
            if (isfinish)
            {
                isNetOK = true;
                LoadInfo(callback);
            }
            else
            {
                UIAlter.OpenFail();
                if (_tryOpenRefresh)
                {
                    Trace.LogWarning("_tryOpenRefresh");
                    _tryOpenRefresh = false;
                    // Window state moves to GameMain unless it is Null.
                    if (Global.GetInstance().gamewindowstate != GameWindowState.Null)
                    {
                        Global.GetInstance().gamewindowstate = GameWindowState.GameMain;
                    }
                }
            }
        });
    }

    public void SetRefersh()
    {
        // A positive ResetCount shows the reset button and moves the level label left to make room
        // for it.
        if (BabelDataManager.babelInfo.ResetCount > 0)
        {
            btnRefersh.SetActive(true);
            labLevel.transform.localPosition = new UnityEngine.Vector3(445, -74);
            UIEventListener.Get(btnRefersh).onClick = (obj) =>
                {
                    uiRMessage.Load(string.Format("[4d2d09]是否消耗 [ff3600]{0}元宝[-] 结束本次通天塔并重新开始，挑战重置后通天塔[-][ff3600]没有声望奖励！[-]",
                                                            BabelDataManager.babelInfo.ResetGold), () =>
                {
                    // Too little gold: the prompt closes, then the gold purchase opens.
                    if (!Global.GetInstance().user.CanDecGold(BabelDataManager.babelInfo.ResetGold))
                    {
                        uiRMessage.Close(delegate
                        {
                            InfoUIHelper.BuyGlod(null);
                        });
                        return;
                    }

                    UIAlter.Open();
                    // Reset request under a loading overlay; on success the whole screen is
                    // redrawn and the prompt closes.
                    BabelDataManager.ResetBabel((isfinish) =>
                    {
                        if (isfinish)
                        {
                            Refresh();
                            uiRMessage.Close();
                            UIAlter.ShowInfo("刷新成功");
                        }
                        else
                        {
                            UIAlter.OpenFail();
                        }
                    });
                }, true);
                };
        }
        else
        {
            btnRefersh.SetActive(false);
            labLevel.transform.localPosition = new UnityEngine.Vector3(590, -74);
        }
    }

    public void LoadInfo(opencallback callback)
    {
        // Called from both load callbacks; only the call that finds both flags set plays the
        // music, draws and opens.
        if (isBGOK && isNetOK)
        {
            isBGOK = false;
            isNetOK = false;
            MonoMainScene nowscene = MonoMainScene.GetNowScene<MonoMainScene>();
            nowscene.PlaySound("Sound-Babel");

            Refresh();
            base.OnTryOpen(null, callback);
        }
    }

    public void Refresh()
    {
        BabelInfoData info = BabelDataManager.babelInfo;
        // A guildID of 0 shows the no-star object instead of the star point count.
        if (Global.GetInstance().user.guildID == 0)
        {
            goNoStar.SetActive(true);
            goStarPoint.SetActive(false);
        }
        else
        {
            goNoStar.SetActive(false);
            goStarPoint.SetActive(true);
            labStarPoint.text = info.StarPoint.ToString();
        }

        labPrestige.text = Global.GetInstance().user.prestige.ToString();

        SetRefersh();
        SetState(info);
    }

    private void SetState(BabelInfoData info)
    {
        // The level is NowCount capped at MaxCount, less one in the Over state while the tower is
        // not exceeded, which matches the reward shown for NowCount - 1. NowCount 5, MaxCount 10
        // and Over show 4/10; NowCount 11 shows 10/10.
        int levelshow = info.NowCount > info.MaxCount ? info.MaxCount : info.NowCount;
        bool isOver = false;
        if (info.NowCount > info.MaxCount)
        {
            isOver = true;
        }
        if (!isOver)
        {
            if (info.State == BabelType.Over)
            {
                levelshow--;
            }
        }
        labLevel.text = string.Format(strTitel, levelshow + "/" + info.MaxCount);

        // In the Over state, enemies are hidden and the reward for floor NowCount - 1 is offered.
        // Claiming it sets the state to Attack locally and calls SetState again, so the enemy view
        // follows.
        if (info.State == BabelType.Over)
        {
            goEnemy.SetActive(false);
            goEnd.SetActive(false);

            goReward.Show(info.NowCount - 1, () =>
            {
                UIAlter.Open();
                NetManager.GetBabelReward(MonoMainScene.mono, (receive) =>
                {
                    if (receive.isComplate)
                    {
                        UIAlter.Close();
                        List<BagItem> itemsReward = JsonListBase<BagItem>.Deserializes(receive.body.listData);
                        info.State = BabelType.Attack;
                        goReward.Load(itemsReward, () =>
                        {
                            SetState(info);
                            labPrestige.text = Global.GetInstance().user.prestige.ToString();
                        });
                    }
                    else
                    {
                        UIAlter.Open(UIAlter.AlterType.LoadFail);
                    }
                });
            });
        }
        else if (isOver)
        {
            // Past the last floor, the end view replaces enemies and reward.
            goEnemy.SetActive(false);
            goEnd.SetActive(true);
            goReward.Close();
        }
        else
        {
            goEnemy.SetActive(true);
            goEnd.SetActive(false);
            goReward.Close();
            int index = 0;
            int power = 0;
            // Every small enemy slot is hidden first, and each is switched back on as a non-leader
            // enemy is loaded into it.
            for (int i = 0; i < uiBabelEnemys.Length; i++)
            {
                uiBabelEnemys[i].gameObject.SetActive(false);
            }
            info.EnemyItems.ForEach((item) =>
            {
                // Team power adds up every enemy, the leader included.
                power += item.Card.Force;
                if (item.IsLeader)
                {
                    uiBabelBoss.Load(item, info.Name, () => { });
                }
                else
                {
                    // Non-leaders beyond the slot count still add to power but get no view.
                    if (index < uiBabelEnemys.Length)
                    {
                        uiBabelEnemys[index].Load(item);
                        uiBabelEnemys[index].gameObject.SetActive(true);
                    }
                    index++;
                }
            });
            labTeamPower.text = power.ToString();
        }
    }

    public void ReadyFight(GameObject obj)
    {
        // No fight can start when every member is dead.
        if(BabelDataManager.fightInfo.IsAllDead)
        {
            UIAlter.ShowInfo("所有成员已全部阵亡,请明日继续挑战!");
            return;
        }

        autoOpenMsg = false;
        // Callbacks in order: team, equip, hire, attack. Each closes the message and, after a 300
        // timer delay under a mask, opens its panel.
        uiMessage.Load(BabelDataManager.babelInfo.NowCount, () =>
        {
            autoOpenMsg = true;
            UIMask.Open();
            uiMessage.Close(() =>
            {
                GTimer.AddTimer(MonoMainScene.mono, 300, (obj1) =>
                {
                    UIOpen(uiBabelFight, true);
                    UIMask.Close();
                });
            });
        }, () =>
        {
            autoOpenMsg = true;
            UIMask.Open();
            uiMessage.Close(() =>
            {
                GTimer.AddTimer(MonoMainScene.mono, 300, (obj2) =>
                {
                    UIOpen(uiBabelFight);
                    UIMask.Close();
                });
            });
        }, () =>  //雇佣
            {
                autoOpenMsg = true;
                UIMask.Open();
                uiMessage.Close(() =>
                {
                    GTimer.AddTimer(MonoMainScene.mono, 300, (obj2) =>
                    {
                        UIOpen(uiRentHire, 1);
                        UIMask.Close();
                    });
                });
            }, () =>
            {
                // The attack path leaves autoOpenMsg false, so closing panels does not reopen the
                // message. With no usable fighter it shows an alert and stops before the sort
                // panel.
                UIMask.Open();
                uiMessage.Close(() =>
                {
                    GTimer.AddTimer(MonoMainScene.mono, 300, (obj3) =>
                    {
                        if(BabelDataManager.fightInfo.FightAllDead)
                        {
                            UIAlter.ShowInfo("阵容为空，请调整出战成员!");
                            UIMask.Close();
                            return;
                        }
                        Global.GetInstance().AttackBabel = true;
                        UIOpen(uiTeamSort);
                        UIMask.Close();
                    });
                });
            }, true);
    }

    /// <summary>
    /// Returns false for any other button type.
    /// </summary>
    public bool OnOpenUI(MainBtnType type)
    {
        switch (type)
        {
            case MainBtnType.BabelTeam:
                UIOpen(uiBabelFight, true);
                break;
            case MainBtnType.BabelHire:
                UIOpen(uiRentHire);
                break;
            case MainBtnType.SNShop:
                GameMainScene gameMainScene = MonoMainScene.GetNowScene<GameMainScene>();
                // After a conversion in the arena equip panel, this screen redraws so prestige and
                // the other labels update.
                gameMainScene.arenaMainUI.OpenArenaEquip().onConver = () => { Refresh(); };
                break;
            default:
                return false;
        }
        return true;
    }

    /// <summary>
    /// 打开UI
    /// </summary>
    /// <param name="uiBase"></param>
    public void UIOpen(UIBase uiBase)
    {
        // The target panel gets one null argument; the other tower panels are hidden only in its
        // ready callback, and then it is shown.
        uiBase.TryOpen(new object[] { null }, (ui) =>
        {
            CloseOtherUI();
            ui.SetShow(true);
        }, false);
    }

    public void UIOpen(UIBase uiBase, object obj)
    {
        uiBase.TryOpen(new object[] { obj }, (ui) =>
        {
            CloseOtherUI();
            ui.SetShow(true);
        }, false);
    }

    private void CloseOtherUI()
    {
        uiBabelFight.SetShow(false);
        uiRentHire.SetShow(false);
        uiTeamSort.SetShow(false);
    }
}
