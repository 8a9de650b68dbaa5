/*
 * Drives the guild war qualifier panel: registration, the countdown, the attack button during the
 * round, the final result text and the list of this team's matches. Opening wires the buttons for
 * the player's guild job first. It then calls Refresh, which reads
 * GuildWarDataManager.qualifierInfo into info and switches sections by its State. A finished
 * countdown re-fetches the war info and runs Refresh again. Match rows are pooled UIVSItem clones
 * that are hidden, not destroyed, when the panel is disabled.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class UIQualifierInfo : UIBase
{

    public UILabel labTimeTips;
    public UILabel labTime;
    public UILabel labStarNum;
    public GameObject btnHelp;

    /// <summary>
    /// strResult takes wins, score, bracket text, first-place score and play-off time.
    /// strResultFail takes wins, score and play-off time.
    /// </summary>
    public string strResult = "你在预选赛中获得[00ffff]{0}[-]场胜利，获得[00ffff]{1}[-]积分，成功晋级{2}32强，预选赛第一名[00ffff]{3}[-]积分，32强比赛将在[00ffff]{4}[-]举行，请准时参加";
    public string strResultFail = "你在预选赛中获得[00ffff]{0}[-]场胜利，获得[00ffff]{1}[-]积分，但很遗憾，您的团队无法在预选赛脱颖而出，32强比赛将在[00ffff]{2}[-]举行，您可以助威其他团队比赛";
    public string AtkTips = "[ffcc00]每次挑战消耗 [00ff00]通天塔积分[-][-]  {0}";

    public UIBase viewHelp;
    public GuildTeamSortUI uiTeamSort;
    public UILabel labResult;
    public UILabel labCount;
    public UILabel labTeamPower;
    public UILabel labQualPoint;
    public UILabel labPoint;
    public GameObject btnReady;
    public GameObject btnApply;
    public GameObject btnAlApply;
    public GameObject btnUnApply;
    public GameObject btnAttack;
    public GameObject vsItem;
    public UIGrid listShowGrid;
    public UIScrollView listScroll;
    public GameObject goApply;
    public GameObject goResult;
    public GameObject goAttack;
    public UIMessage uiMessage;
    /// <summary>
    /// Set by Refresh. The apply callback falls back to a joined count of 1 while it is still null.
    /// </summary>
    GuildQualifiers info;

    private List<UIVSItem> _cardshowlist = new List<UIVSItem>();
    protected override void OnTryOpen(object[] objs, opencallback callback)
    {
        // Buttons are wired before Refresh because BtnClick may zero FightLimit, which Refresh
        // reads to enable or dim the attack button.
        BtnClick();
        Refresh();
        base.OnTryOpen(objs, callback);
    }

    public void BtnClick()
    {
        UIEventListener.Get(btnHelp).onClick = (go) =>
        {
            MonoMainScene.GetNowScene<GameMainScene>().SetHelpInfoShow(true, E_GameHelpType.GuildWar);
        };
        Debug.LogWarning("guildJob:" + Global.GetInstance().userGuild.guildJob);
        // Only the Star job can register. Other jobs get a dimmed apply button that only shows a
        // notice, plus a zeroed fight limit.
        if (Global.GetInstance().userGuild.guildJob != GuildJobType.Star)
        {
            btnApply.GetComponent<UISprite>().alpha = 0.4f;
            UIEventListener.Get(btnApply).onClick = (go) =>
            {
                UIAlter.ShowInfo("只有明星才可以报名");
            };
            GuildWarDataManager.qualifierInfo.FightLimit = 0;
        }
        else
        {
            btnReady.SetActive(true);
            UIEventListener.Get(btnReady).onClick = (go) =>
            {
                uiTeamSort.TryOpen(new object[1], (ui) =>
                {
                    ui.SetShow(true);
                });

            };
            // Returning from the team sort screen updates the shown team power from
            // GuildBattleTeamMgr.
            uiTeamSort.OnBack = new OnBack(() =>
            {
                labTeamPower.text = GuildBattleTeamMgr.GuildTeamPower.ToString();
            });
            UIEventListener.Get(btnApply).onClick = (go) =>
            {
                UIAlter.Open();
                GuildWarDataManager.AddGuildWar((isFinish) =>
                {
                    if (isFinish)
                    {
                        UIAlter.Close();
                        // A successful registration swaps apply for already-applied and shows the
                        // ready button. It also offers to open the team sort screen straight away.
                        btnApply.SetActive(false);
                        btnAlApply.SetActive(true);
                        labStarNum.text = (info != null ? info.JoinCount : 1).ToString();
                        uiMessage.Load("[4d2d09]报名成功，请耐心等待预选赛开始，可提前调整阵容[-]", () =>
                        {
                            uiMessage.Close();
                            uiTeamSort.TryOpen(new object[1], (ui) =>
                            {
                                ui.SetShow(true);
                            });
                        }, true);
                        btnReady.SetActive(true);
                    }
                    else
                    {
                        UIAlter.Open(UIAlter.AlterType.LoadFail);
                    }
                });
            };

            UIEventListener.Get(btnAttack).onClick = (go) =>
            {
                Global.GetInstance().AttackStarWar = true;
                InfoUIHelper.BeAttack();
            };

            UIEventListener.Get(btnUnApply).onClick = (go) =>
            {
                uiMessage.Load("[4d2d09]抱歉，您已错过报名时间，无法参加预选赛，请等待下周比赛[-]", () =>
                {
                    uiMessage.Close();
                }, true);
            };
        }
    }

    public void Refresh()
    {
        info = GuildWarDataManager.qualifierInfo;
        labStarNum.text = info.JoinCount.ToString();
        labTeamPower.text = info.TeamPower.ToString();
        int resourceInfo = 0;
        if (BabelDataManager.babelInfo != null)
            resourceInfo = BabelDataManager.babelInfo.StarPoint;
        // The shown tower score is StarPoint when that meets the requirement, and BabelScore
        // otherwise. With ReqTowerScore 100, a StarPoint of 120 shows 120 in green. A StarPoint of
        // 80 shows BabelScore instead, red if that is below 100. StarPoint counts as 0 when no
        // babel info is loaded.
        int TowerPop = info.ReqTowerScore > resourceInfo ? info.BabelScore : resourceInfo;

        labQualPoint.text = (TowerPop < info.ReqTowerScore ? "[ff3600]" + TowerPop : "[00ff00]" + TowerPop) + "[-]";
        labPoint.text = info.QualifiersScore.ToString();
        // Every state-specific button and section is hidden and the timer colour reset first.
        // After a state change, only the current State's elements end up visible.
        btnApply.SetActive(false);
        btnAlApply.SetActive(false);
        btnReady.SetActive(false);
        btnUnApply.SetActive(false);
        goApply.SetActive(false);
        goAttack.SetActive(false);
        goResult.SetActive(false);
        labTime.color = new Color(1, 1, 1, 1);
        if (info.State == QualifierState.UnStart || info.State == QualifierState.Ready)
        {
            goApply.SetActive(true);
            labTimeTips.text = "预选赛开始倒计时";
            // Once server time reaches EndTime, guildWarRefresh is raised and a static label
            // replaces the countdown.
            if (GameHeartMgr.GetInstance().ServerTime >= info.EndTime)
            {
                GuildWarDataManager.guildWarRefresh = true;
                labTime.text = "[00ff00]即将开始[-]";
            }
            else
            {
                SetTime(info.EndTime);
            }
            // In Ready the already-applied button shows, and the ready button appears only for the
            // Star job. UnStart shows the apply button instead.
            if (info.State == QualifierState.Ready)
            {
                btnAlApply.SetActive(true);
                if (Global.GetInstance().userGuild.guildJob != GuildJobType.Star)
                    btnReady.SetActive(false);
                else
                    btnReady.SetActive(true);
            }
            else
            {
                btnApply.SetActive(true);
            }
        }
        else if (info.State == QualifierState.Start)
        {
            labTimeTips.text = "预选赛结束倒计时";
            if (GameHeartMgr.GetInstance().ServerTime > info.EndTime)
            {
                labTime.text = "[00ff00]即将结束[-]";
            }
            else
            {
                SetTime(info.EndTime);
            }
            // During the round, a registered team gets the attack section with the required tower
            // score shown as the cost. The attack button is dimmed and unclickable once FightLimit
            // is 0 or less. An unregistered team sees the missed-registration button instead.
            if (info.isSignUp)
            {
                goAttack.SetActive(true);
                labCount.text = string.Format(AtkTips, info.ReqTowerScore);
                if (info.FightLimit <= 0)
                {
                    btnAttack.GetComponent<UISprite>().alpha = 0.4f;
                    btnAttack.collider.enabled = false;
                }
                else
                {
                    btnAttack.GetComponent<UISprite>().alpha = 1f;
                    btnAttack.collider.enabled = true;
                }
                btnReady.SetActive(true);
            }
            else
            {
                btnUnApply.SetActive(true);
                goApply.SetActive(true);
            }
        }
        else
        {
            labTime.text = "[00ff00]已经结束[-]";
            goResult.SetActive(true);
            // Ranks below 65 advanced. Ranks 33 to 64 go to the honour bracket and ranks up to 32
            // to the grail bracket.
            if (info.QualifiersRank < 65)
            {
                // For example, rank 40 passes the check and gets the honour bracket text in slot
                // {2}, and rank 12 gets the grail bracket text. Rank 70 falls through to
                // strResultFail.
                Debug.Log(string.Format(strResult, info.WinCount, info.QualifiersScore,
                    info.QualifiersRank > 32 ? "[2aff00]【荣誉组淘汰赛】[-]" : "[ffff00]【圣杯组淘汰赛】[-]", info.FQualifiersScore, GuildWarDataManager.PlayOffTime));
                labResult.text = string.Format(strResult, info.WinCount, info.QualifiersScore,
                    info.QualifiersRank > 32 ? "[2aff00]【荣誉组淘汰赛】[-]" : "[ffff00]【圣杯组淘汰赛】[-]", info.FQualifiersScore, GuildWarDataManager.PlayOffTime);
            }
            else
            {
                labResult.text = string.Format(strResultFail, info.WinCount, info.QualifiersScore, GuildWarDataManager.PlayOffTime);
            }
            btnReady.SetActive(true);
        }

        // Match rows are reused by position. The loop takes an existing pooled item while one is
        // left and clones vsItem only for extra matches, so the pool grows to the longest list
        // seen.
        if (info.FightInfo != null && info.FightInfo.Count > 0)
        {
            int index = 0;
            // DestroyItem only hides the pooled rows. Any row the loop does not reach stays
            // hidden.
            DestroyItem();
            vsItem.SetActive(true);
            foreach (var i in info.FightInfo)
            {
                UIVSItem card;
                if (_cardshowlist.Count > index)
                    card = _cardshowlist[index];
                else
                {
                    GameObject itemLink = PrefabHelper.InstantiatePrefab(vsItem, listShowGrid.gameObject);
                    card = itemLink.GetComponent<UIVSItem>();
                    _cardshowlist.Add(card);
                }
                index++;
                card.LoadQualifier(i);
                card.gameObject.SetActive(true);
                // index is incremented before the label is set, so matches are numbered from 1.
                card.labCount.text = "第 " + index + " 场";
            }
            vsItem.SetActive(false);
            listShowGrid.repositionNow = true;
            listScroll.SetResetPosition(false);
        }
    }

    public void SetTime(DateTime StartTime)
    {
        // The countdown runs from now until the given time. When it ends, the war info is fetched
        // again and Refresh rebuilds the panel whatever the request result.
        TimeSpan ts = StartTime - GameHeartMgr.GetInstance().ServerTime;
        // This countdown colour is undone by Refresh, which resets labTime to white before each
        // state check.
        labTime.color = NGUIText.ParseColor24("ff3600", 0);
        UIStopWatch uiSW = labTime.GetComponent<UIStopWatch>();
        uiSW.Begin(MonoMainScene.mono, ts, () =>
        {
            GuildWarDataManager.GetGuildWarInfo((isfinish) =>
            {
                Refresh();
            }, true); ;
        });
    }

    protected override void OnDisable()
    {
        DestroyItem();
        base.OnDisable();
    }

    /// <summary>
    /// Hides, rather than destroys, every pooled match row so the next Refresh can reuse them.
    /// </summary>
    public void DestroyItem()
    {
        foreach (UIVSItem item in _cardshowlist)
        {
            item.UnActiveThis();
        }
    }
}
