/*
 * Runs the inn work panel: choosing a job type, showing progress while working, collecting the
 * reward, cursing a robber, and searching for and attacking a player to rob. Load reads InnInfo
 * from InnDataManage, rebinds the buttons and picks the view from the job status. Actions that
 * change server state call Load again when they succeed. The rob search waits for both the server
 * reply and a two-second spin animation before showing the result, and the two paths share flags
 * for this. FixedUpdate moves the search marker in a circle while a search is running.
 */
using UnityEngine;
using System;

public class UIInnColumns : UIBase
{

    public GameObject[] btnInnType;

    public UILabel labGoldTips;

    public UILabel labSilvTips;

    public UILabel LabBeJob;

    public GameObject goBeJob;

    /// <summary>
    /// Width in pixels of the progress line when the job is complete.
    /// </summary>
    public int maxLine = 240;

    public UISprite uiLine;

    public UIStopWatch uiWatch;

    public UICardICO[] uiJobICO;

    public UISprite[] uiAddFre;

    public GameObject goJobOver;

    public UILabel labJobOver;

    public GameObject btnGet;

    public GameObject btnCurse;

    public UILabel labRobTitle;

    public GameObject btnRob;

    public GameObject robSlt;

    public GameObject goRob;

    public UILabel labRobTips;

    public UICardICO[] uiRobICO;

    public GameObject icoSlt;

    public GameObject btnRefersh;

    public UIMessage uiMessage;

    public InnRobMessageUI uiRobMessage;

    public TeamSortMainUI teamSortUI;

    private InnInfo innInfo;

    public OnBack onHelp;

    /// <summary>
    /// Name of the first card in the current rob target, stored in a static field.
    /// </summary>
    public static string RobName;

    private string curseTips = "[4d2d09]诅咒 [ff3600]{0}[-] 可使其属性降低[ff3600]{1}%[-]\n需要消耗元宝 [ff3600]{2}[-][-]";

    private string robTips = "[4d2d09]打劫对象是本大爷消耗法力找来的\n你得给银币 [ff3600]{0}[-][-]";

    /// <summary>
    /// Placeholders: {0} robber name, {1} reward amount, {2} energy, {3} currency name.
    /// </summary>
    private string beRobTips = "[ffcc00]你被 [00ffff]{0}[-] 打劫了\n可获得{3} [ffffff]{1}[-] 精力 [ffffff]{2}[-][-]";

    private string jobOverTips = "[ffcc00]打工结束，共耗时 [ffffff]{0}[-] 可获得{2} [ffffff]{1}[-][-]";

    private string toJobTips = "[4d2d09]打工需要消耗精力 [ff3600]{0}[-] 时间 [ff3600]{1}[-]\n预期可得{2} [ff3600]{3}[-][-]";

    /// <summary>
    /// The flags below coordinate the rob search: isSltLoad is set when the server replies,
    /// isSltAni when the two-second animation ends, and sltSuc holds the reply's result.
    /// </summary>
    private bool isSltLoad;

    private bool isSltAni;

    private bool sltSuc;

    /// <summary>
    /// Radius in pixels of the search marker's circle.
    /// </summary>
    private int R = 10;

    /// <summary>
    /// Steps per full circle, so 30 FixedUpdate calls make one turn, or 0.6 s at Unity's default
    /// 0.02 s fixed step.
    /// </summary>
    private int n = 30;

    /// <summary>
    /// True while a rob search is running. It drives the spinning marker and tells SetSltRob to
    /// show the searching view.
    /// </summary>
    private bool hasSlt = false;

    private int rounI = 0;

    public void Load()
    {
        innInfo = InnDataManage.GetInstance().innInfo;
        goBeJob.SetActive(false);
        goJobOver.SetActive(false);
        // Views from the earlier state are hidden before the status switch turns on the right
        // ones.
        LabBeJob.gameObject.SetActive(false);
        BindCK();
        // UnJob shows the job buttons. ToJob shows progress. BeRob and EndJob show the finish
        // panel, with the curse button only for BeRob.
        switch (innInfo.Status)
        {
            case InnStatus.UnJob:
                BindJobBtn();
                break;
            case InnStatus.ToJob:

                DisJobBtn();
                goBeJob.SetActive(true);
                SetAtJob();
                break;
            case InnStatus.BeRob:

                DisJobBtn();
                SetJobOver(true);
                break;
            case InnStatus.EndJob:

                DisJobBtn();
                SetJobOver(false);
                break;
        }
        // The rob area is refreshed whatever the job status.
        SetSltRob();
    }

    private void BindJobBtn()
    {
        for (int i = 0; i < btnInnType.Length; i++)
        {
            // Button index i maps to InnType i + 1. The copy in a per-iteration local gives each
            // handler its own value, because a lambda capturing i would see the loop's final
            // value.
            InnType type = (InnType)(i + 1);
            btnInnType[i].SetActive(true);
            UIEventListener.Get(btnInnType[i]).onClick = delegate(GameObject obj)
            {
                toInnJob(type);
            };
        }
    }

    private void BindCK()
    {
        UIEventListener.Get(btnGet).onClick = delegate(GameObject obj)
        {
            // The reward text is built before the request. Energy is added only when the job was
            // robbed.
            string rewardName = "获得";
            string str = innInfo.Status == InnStatus.BeRob ? " 精力 [00ff00]" + innInfo.JobGetEnergy + "[-]" : string.Empty;
            rewardName += innInfo.IsGoldJob ? GameConfigData.GoldName + "[00ff00]" + innInfo.JobGetGold + "[-]" + str : GameConfigData.SilverName + "[00ff00]" + innInfo.JobGetSli + "[-]" + str;
            UIAlter.Open();
            InnDataManage.GetInstance().GetInnReward(MonoMainScene.mono, delegate(bool suc)
            {
                if (suc)
                {
                    UIAlter.ShowInfo(rewardName);
                    // Reloading after a successful claim moves the panel back to its unworked
                    // state.
                    Load();
                }
            });
        };

        UIEventListener.Get(btnCurse).onClick = delegate(GameObject obj)
        {
            uiMessage.Load(string.Format(curseTips, innInfo.RobName, innInfo.CurseEffect, innInfo.CurseGold), delegate
            {
                uiMessage.Close();
                InnDataManage.GetInstance().InnCurse(MonoMainScene.mono, delegate(bool suc)
                {
                    if (suc)
                    {
                        // The curse button is hidden after a successful curse so it cannot be used
                        // again from this view.
                        btnCurse.SetActive(false);
                        UIAlter.ShowInfo("诅咒成功");
                    }
                });
            }, true);
        };

        UIEventListener.Get(btnRob).onClick = delegate(GameObject obj)
        {
            uiMessage.Load(string.Format(robTips, innInfo.ToSltRobSli), delegate
            {
                uiMessage.Close();
                BeginSltRob();
            }, true);
        };

        UIEventListener.Get(btnRefersh).onClick = delegate(GameObject obj)
        {
            // Refresh runs a new search with the same confirmation and silver cost as the first
            // rob.
            uiMessage.Load(string.Format(robTips, innInfo.ToSltRobSli), delegate
            {
                uiMessage.Close();
                BeginSltRob();
            }, true);
        };
    }

    private void BeginSltRob()
    {
        // The mask blocks input during the fixed two-second spin. The old target is cleared so
        // SetSltRob shows the searching view.
        UIMask.Open();
        hasSlt = true;
        rounI = 0;
        isSltLoad = false;
        isSltAni = false;
        innInfo.robInfo = null;
        SetSltRob();
        InnDataManage.GetInstance().SltInnRob(MonoMainScene.mono, delegate(bool suc)
        {
            sltSuc = suc;
            isSltLoad = true;
            // If the animation finished first, it opened the alert, so a successful reply closes
            // it here.
            if (isSltAni && suc)
            {
                UIAlter.Close();
            }
            LoadSltRob();
        });

        GTimer.AddTimer(MonoMainScene.mono, 2000, delegate(object time)
        {
            UIMask.Close();
            isSltAni = true;

            if (!isSltLoad)
            {
                // If the server has not replied when the spin ends, a wait alert is opened until
                // it does.
                UIAlter.Open();
            }
            LoadSltRob();
        });
    }

    private void LoadSltRob()
    {
        // Whichever of the reply and the timer finishes second does the work, so the result is
        // shown only once both are done.
        if (isSltLoad && isSltAni)
        {
            if (!sltSuc)
            {
                UIAlter.ShowInfo("没有找到可以打劫的玩家，银币已返还");
            }
            hasSlt = false;
            SetSltRob();
        }
    }

    private void SetSltRob()
    {
        // A HasBeRob value of 2 shows a notice that the target has finished work.
        if (innInfo.HasBeRob == 2)
        {
            UIAlter.ShowInfo("你的打劫对象已经结束工作！");
        }
        labRobTitle.gameObject.SetActive(true);
        // A target is shown only when it has at least one card. Otherwise the panel shows the rob
        // button or the searching view.
        if (innInfo.robInfo != null && innInfo.robInfo.RobCards != null && innInfo.robInfo.RobCards.Length > 0)
        {
            btnRob.SetActive(false);
            goRob.SetActive(true);
            robSlt.SetActive(false);
            labRobTitle.gameObject.SetActive(false);
            
            // Up to three icon slots. Slots past the number of cards are hidden.
            for (int i = 0; i < 3; i++)
            {
                UICardICO ico = uiRobICO[i];
                if (i < innInfo.robInfo.RobCards.Length)
                {
                    InnCardItem card = innInfo.robInfo.RobCards[i];
                    ico.gameObject.SetActive(true);
                    ico.Load(card, innInfo.robInfo.ServerID);
                    // Cards already beaten are greyed out and their click handler is removed.
                    if (card.HasWin)
                    {
                        ico.SetGray(true);
                        UIEventListener.Get(ico.gameObject).onClick = null;

                    }
                    else
                    {
                        ico.SetGray(false);
                        UIEventListener.Get(ico.gameObject).onClick = delegate(GameObject obj)
                        {
                            // The reward is per card times the card count, for example 50 * 3 =
                            // 150.
                            int totalReward = innInfo.robInfo.ConfigItem.RobReward * innInfo.robInfo.RobCards.Length;
                            uiRobMessage.Load(innInfo.robInfo.CostEnergy, totalReward, card.PlayerID, delegate
                            {
                                uiRobMessage.Close();
                                // Energy is checked only after the player confirms in the message
                                // box.
                                if (innInfo.robInfo.CostEnergy > Global.GetInstance().user.innEnergy)
                                {
                                    UIAlter.ShowInfo("精力不足！");
                                    return;
                                }
                                // The target's id is stored globally before opening the team
                                // screen for an InnRob battle.
                                Global.GetInstance().InnRobID = card.PlayerID;
                                teamSortUI.TryOpen(new object[] { false, BattleType.InnRob }, delegate(UIBase ui)
                                {
                                    ui.SetShow(true);
                                });
                            });
                        };
                       
                    }
                }
                else
                {
                    ico.gameObject.SetActive(false);
                }
            }

            labRobTips.text = "[ffcc00] " + innInfo.robInfo.ConfigItem.Name + " [-][00ffff]" + innInfo.robInfo.RobCards[0].PlayerName + "[-]";
            // Name and title are taken from the first card, which the outer check ensures exists.
            RobName = innInfo.robInfo.RobCards[0].Name;
        }
        else
        {
            if (!hasSlt)
            {
                btnRob.SetActive(true);
                robSlt.SetActive(false);
                goRob.SetActive(false);
            }
            else
            {
                btnRob.SetActive(false);
                robSlt.SetActive(true);
                goRob.SetActive(false);
            }
        }
    }

    private void DisJobBtn()
    {
        for (int i = 0; i < btnInnType.Length; i++)
        {
            btnInnType[i].SetActive(false);
        }
    }

    private InnConfigItem GetInnConfig(InnType JobType)
    {
        return Global.GetInstance().innConfigData.GetInnConfig(JobType);
    }

    private void SetAtJob()
    {
        // Remaining time is measured against the server clock, not the local one.
        TimeSpan endTime = innInfo.JobEndTime - GameHeartMgr.GetInstance().ServerTime;
        // Progress is the share of work time that has passed. For example, with 4 hours of work
        // and 1 hour left, 1 - 1/4 = 0.75 gives 180 of 240 pixels. Once past the end the remaining
        // time is negative, so the rate is capped at 1.
        float rate = 1 - (float)(endTime.TotalHours / innInfo.ConfigItem.WorkTime);
        if (rate > 1)
        {
            rate = 1;
        }
        uiLine.width = (int)(maxLine * rate);

        if (endTime.TotalSeconds > 0)
        {
            // When the countdown ends, inn info is fetched again and the panel reloads into its
            // finished state.
            uiWatch.BeginToEasy(MonoMainScene.mono, endTime, delegate
             {
                 InnDataManage.GetInstance().GetInnInfo(MonoMainScene.mono, delegate(bool suc)
                 {
                     if (suc)
                     {
                         Load();
                     }
                 });
             });
        }
        for (int i = 0; i < 3; i++)
        {
            UICardICO ico = uiJobICO[i];
            if (innInfo.JobCards != null && i < innInfo.JobCards.Length)
            {
                InnCardItem card = innInfo.JobCards[i];
                ico.gameObject.SetActive(true);
                ico.Load(card);
                UIEventListener.Get(ico.gameObject).onClick = delegate(GameObject obj)
               {
                   // Clicking a helper's icon opens that player's team view.
                   InfoUIHelper.LookTeam(card.PlayerId, false);
               };
            }
            else
            {
                ico.gameObject.SetActive(false);
            }
        }

        for (int i = 0; i < 2; i++)
        {
            // The extra slot i shows when the job type allows more helpers than slot i + 1 and
            // that slot is not filled yet. For example, with WorkType 3 and one card, both slots
            // show. With two cards, only slot 1 shows.
            if (i < innInfo.ConfigItem.WorkType - 1 && i > innInfo.JobCards.Length - 2)
            {
                uiAddFre[i].gameObject.SetActive(true);
                UIEventListener.Get(uiAddFre[i].gameObject).onClick = delegate(GameObject obj)
                {
                    if (onHelp != null)
                    {
                        onHelp();
                    }
                };
            }
            else
            {
                uiAddFre[i].gameObject.SetActive(false);
            }
        }

        SetJobTips();
    }

    private void SetJobOver(bool isRob)
    {
        goJobOver.SetActive(true);
        if (isRob)
        {
            btnCurse.SetActive(true);
        }
        else
        {
            btnCurse.SetActive(false);
        }
        SetJobTips();
        string tips = string.Empty;
        // Gold and silver jobs place the finish panel at different heights.
        if (innInfo.IsGoldJob)
        {
            tips = GameConfigData.GoldName;
            goJobOver.transform.localPosition = new Vector3(0, 0);
        }
        else
        {
            tips = GameConfigData.SilverName;
            goJobOver.transform.localPosition = new Vector3(0, 240);
        }
        // Silver is reported unless it is zero, in which case the gold amount is used.
        int getReward = innInfo.JobGetSli == 0 ? innInfo.JobGetGold : innInfo.JobGetSli;

        if (isRob)
        {
            labJobOver.text = string.Format(beRobTips, innInfo.RobName, getReward, innInfo.JobGetEnergy, tips);
        }
        else
        {
            labJobOver.text = string.Format(jobOverTips, DateTimeHelper.ToLimitEasyString(innInfo.TotleTime), getReward, tips);
        }
    }

    private void SetJobTips()
    {
        LabBeJob.gameObject.SetActive(true);
        // The tip label and the working panel swap vertical positions depending on whether the job
        // pays gold. This also chooses which currency tip is visible.
        if (innInfo.IsGoldJob)
        {

            LabBeJob.transform.localPosition = new Vector3(-78, 252);
            goBeJob.transform.localPosition = new Vector3(60, 20);
            labSilvTips.gameObject.SetActive(true);
            labGoldTips.gameObject.SetActive(false);
        }
        else
        {
            LabBeJob.transform.localPosition = new Vector3(-78, 10);
            goBeJob.transform.localPosition = new Vector3(60, 259);
            labSilvTips.gameObject.SetActive(false);
            labGoldTips.gameObject.SetActive(true);
        }
    }

    public void toInnJob(InnType innType)
    {
        InnConfigItem inn = GetInnConfig(innType);
        string tips;
        int getReward;
        // Types above 3 pay gold, the rest pay silver. A server multiplier of 0 or less falls back
        // to 1. For example, RewardGold 100 with rate 1.5 shows 150.
        if ((int)inn.innType > 3)
        {
            tips = GameConfigData.GoldName;
            float rate = ServerNoteInfo.GetInnGold(inn.ID);
            if (rate <= 0)
            {
                rate = 1;
            }
            getReward = (int)(inn.RewardGold * rate);
        }
        else
        {
            float rate = ServerNoteInfo.GetInnSilver(inn.ID);
            if (rate <= 0)
            {
                rate = 1;
            }
            tips = GameConfigData.SilverName;
            getReward = (int)(inn.RewardSil * rate);
        }
        // The work time is in hours and is built into a TimeSpan for the readable duration in the
        // prompt.
        uiMessage.Load(string.Format(toJobTips, inn.UseEnergy, DateTimeHelper.ToLimitEasyString(new TimeSpan(inn.WorkTime, 0, 0)), tips, getReward), delegate
        {
            uiMessage.Close();
            UIAlter.Open();
            InnDataManage.GetInstance().StartInnWork(MonoMainScene.mono, inn.ID, delegate(bool suc)
            {
                if (suc)
                {
                    UIAlter.Close();
                    Load();
                }
            });
        }, true);
    }

    public void FixedUpdate()
    {
        if (hasSlt)
        {
            rounI++;
            // The marker moves one step per call around a circle of radius R. The negative angle
            // makes it turn clockwise.
            robSlt.transform.localPosition = new Vector3(R * Mathf.Cos(Mathf.PI * 2 / n * -rounI), R * Mathf.Sin(Mathf.PI * 2 / n * -rounI), 0);
        }
    }

    public void RobFail()
    {
        UIAlter.Close();
        // The failed target is dropped and the team screen closed. After the player reads the
        // message, the panel reloads.
        innInfo.robInfo = null;
        teamSortUI.SetShow(false);
        uiMessage.Load("[4d2d09]你的打劫对象已经结束工作或者已被他人打劫！[-]", delegate
        {
            uiMessage.Close();
            Load();
        }, true);
    }
}
