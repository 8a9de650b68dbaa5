/*
 * Drives the inn's main screen, which switches between a columns view and a fight-record view
 * chosen by the static isFR. Opening first checks that the feature is unlocked. It then runs two
 * loads side by side, the background sprites and the inn info from the server, and each one marks
 * its flag and calls LoadInfo. Only the call that finds both flags set finishes the open. SetState
 * builds whichever view is active, including the curse icon and its tip, the help callback and
 * button re-enabling after the show tween. It also serves the help panels reached from the main
 * buttons and refreshes the currency labels on user updates.
 */
using System;
using UnityEngine;

public class InnMainUI : UIBase
{
    protected OpenFunType FunType = OpenFunType.Inn;

    /// <summary>
    /// Once set, later opens skip the feature-unlock check.
    /// </summary>
    private bool IsOpen;

    public InnFRUI uiInnFR;

    public MyselfAssistMgrUI myselfHelpUI;

    public FansAssistMgrUI fansHelpUI;

    public UIInnColumns uiInnColumns;

    public UIBackground[] uiBG;

    public UILabel labSilver;

    public UILabel labGold;

    public UILabel labEnergy;

    public GameObject btnFR;

    public GameObject btnBackFR;

    public GameObject CurseICO;

    public UILabel labCurseCount;

    public GameObject CurseTips;

    public UILabel labCurseTips;

    public GameObject helpState;

    public UIRobRewardsMsg uiRobRewardsMsg;

    /// <summary>
    /// netOver and imgOver are the two halves of the open handshake that LoadInfo waits on.
    /// </summary>
    private bool netOver;

    private bool imgOver;

    private bool hasCurseTips;

    private string strCurseTips = "[ffff00]来自怨灵的诅咒×{0}[-]\n全属性降低 {1}%，持续时间 {2}";

    /// <summary>
    /// Static, so the chosen view (record or columns) persists across openings until the Home
    /// button resets it.
    /// </summary>
    public static bool isFR;

    public bool isOpen
    {
        get
        {
            return base.activeSelf;
        }
    }

    private void OnUpdateUser(object obj)
    {
        this.Refresh();
    }

    protected override void OnEnable()
    {
        // Subscribe to user updates while enabled. OnDisable removes the subscription.
        Global.GetInstance().Event_UserUpdate.add(new signal.osnet.signals.Signal.listen(this.OnUpdateUser));
        base.OnEnable();
        GuideMgr.GetInstance().SendGuideMsg("打开客栈界面");
        MonoMainScene.GetNowScene<MonoMainScene>().PlaySound("Sound-ChangAn");
    }

    protected override void OnDisable()
    {
        // Hide both view-switch buttons, so SetState decides which one reappears next time.
        this.btnFR.gameObject.SetActive(false);
        this.btnBackFR.gameObject.SetActive(false);
        for (int i = 0; i < this.uiBG.Length; i++)
        {
            this.uiBG[i].Close();
        }
        base.OnDisable();
        // Ask the new-state markers to refresh after leaving the inn.
        NewStateMgr.GetInstance().InnForceRefresh();
        NewStateMgr.GetInstance().ForceRefresh(MonoMainScene.mono);
        Global.GetInstance().Event_UserUpdate.remove(new signal.osnet.signals.Signal.listen(this.OnUpdateUser));
    }

    protected override void OnTryOpen(object[] objs, UIBase.opencallback callback)
    {
        if (!this.IsOpen && !InfoUIHelper.IsOpenFun(this.FunType))
        {
            base.OnOpenFail(objs, callback);
            InfoUIHelper.FailState();
            return;
        }
        this.IsOpen = true;
        // Start the background load and the server request together. Whichever finishes second
        // completes the open through LoadInfo.
        this.LoadBG(callback);
        InnDataManage.GetInstance().GetInnInfo(MonoMainScene.mono, delegate(bool suc)
        {
            // On failure netOver stays false, so this path does not complete the open.
            if (suc)
            {
                this.netOver = true;
                this.LoadInfo(callback);
            }
        });
    }

    private void LoadBG(UIBase.opencallback callback)
    {
        // uiBG needs at least one entry, because only the last background's load callback reports
        // completion.
        for (int i = 0; i < this.uiBG.Length; i++)
        {
            if (i == this.uiBG.Length - 1)
            {
                this.uiBG[i].LoadDynamicSprite(MonoMainScene.mono, delegate
                {
                    // SetState calls LoadBG(null) to reload the sprites, and with a null callback
                    // this check does not touch imgOver or LoadInfo.
                    if (callback != null)
                    {
                        this.imgOver = true;
                        this.LoadInfo(callback);
                    }
                });
            }
            else
            {
                this.uiBG[i].LoadDynamicSprite(MonoMainScene.mono, null);
            }
        }
    }

    public void LoadInfo(UIBase.opencallback callback)
    {
        // Proceed only when both loads are done, then clear both flags so the next open waits for
        // both again.
        if (this.netOver && this.imgOver)
        {
            this.netOver = false;
            this.imgOver = false;
            this.SetState();
            UIEventListener.Get(this.btnFR).onClick = delegate(GameObject go)
            {
                InnMainUI.isFR = true;
                this.SetState();
            };
            UIEventListener.Get(this.btnBackFR).onClick = delegate(GameObject go)
            {
                InnMainUI.isFR = false;
                this.SetState();
            };
            this.helpState.SetActive(NewStateMgr.GetInstance().HasNewState(E_NewState_Type.ReqHelp));
            // Pending rob rewards are shown once, then cleared so they do not reappear on the next
            // open.
            if (BattleManager.robRewards != 0)
            {
                this.uiRobRewardsMsg.Open(UIInnColumns.RobName, BattleManager.robRewards);
                BattleManager.robRewards = 0;
            }
            base.OnTryOpen(null, callback);
        }
    }

    private void SetState()
    {
        // Block both view buttons until the incoming view's show tween ends. The completion
        // callbacks re-enable them.
        this.btnFR.collider.enabled = false;
        this.btnBackFR.collider.enabled = false;
        this.CurseICO.gameObject.SetActive(false);
        // The tween behaviours are created once, on the first call, and reused afterwards.
        if (this.uiInnColumns.TweenBehavior == null)
        {
            this.uiInnColumns.TweenBehavior = UIOneTween.Load(this.uiInnColumns.gameObject);
            this.uiInnFR.TweenBehavior = UIOneTween.Load(this.uiInnFR.gameObject);
        }
        if (InnMainUI.isFR)
        {
            this.uiInnColumns.gameObject.SetActive(false);
            this.Refresh();
            UIAlter.Open();
            InnDataManage.GetInstance().GetRobFightRecord(MonoMainScene.mono, delegate(bool isSucce)
            {
                UIAlter.Close();
                if (isSucce)
                {
                    this.uiInnFR.Load(InnDataManage.GetInstance().robFRList);
                    this.uiInnFR.gameObject.SetActive(true);
                    this.btnFR.gameObject.SetActive(false);
                    this.btnBackFR.gameObject.SetActive(true);
                    this.uiInnFR.Show(true, delegate
                    {
                        this.btnBackFR.collider.enabled = true;
                    });
                }
                else
                {
                    this.uiInnColumns.gameObject.SetActive(true);
                    this.uiInnColumns.Show(true, delegate
                    {
                        this.btnFR.collider.enabled = true;
                    });
                }
            });
        }
        else
        {
            this.uiInnFR.gameObject.SetActive(false);
            this.uiInnColumns.gameObject.SetActive(true);
            this.btnFR.gameObject.SetActive(true);
            this.btnBackFR.gameObject.SetActive(false);
            this.LoadBG(null);
            this.Refresh();
            InnInfo innInfo = InnDataManage.GetInstance().innInfo;
            if (innInfo.CurseCount > 0)
            {
                this.CurseICO.gameObject.SetActive(true);
                this.labCurseCount.text = innInfo.CurseCount.ToString();
                this.hasCurseTips = false;
                // The curse strength grows per stack and is capped. For example, 3 stacks × 5
                // gives 15, which becomes 10 if CurseEffectMax is 10.
                int num = innInfo.CurseCount * innInfo.CurseEffect;
                if (num > innInfo.CurseEffectMax)
                {
                    num = innInfo.CurseEffectMax;
                }
                // Each click works out the time left from the innInfo read when SetState ran.
                // While time remains it fills the tip and toggles it. Once time has run out it
                // hides both the icon and the tip.
                UIEventListener.Get(this.CurseICO).onClick = delegate(GameObject go)
                {
                    TimeSpan timeSpan = innInfo.CurseETime - GameHeartMgr.GetInstance().ServerTime;
                    if (timeSpan.TotalSeconds > 0.0)
                    {
                        this.labCurseTips.text = string.Format(this.strCurseTips, innInfo.CurseCount, num, DateTimeHelper.ToLimitEasyString(timeSpan));
                        if (this.hasCurseTips)
                        {
                            this.hasCurseTips = false;
                            this.CurseTips.gameObject.SetActive(false);
                        }
                        else
                        {
                            this.hasCurseTips = true;
                            this.CurseTips.gameObject.SetActive(true);
                        }
                    }
                    else
                    {
                        this.CurseICO.gameObject.SetActive(false);
                        this.CurseTips.gameObject.SetActive(false);
                    }
                };
                UIEventListener.Get(this.CurseTips).onClick = delegate(GameObject go)
                {
                    this.hasCurseTips = false;
                    this.CurseTips.gameObject.SetActive(false);
                };
            }
            else
            {
                this.CurseICO.gameObject.SetActive(false);
                this.CurseTips.gameObject.SetActive(false);
            }
            // The help callback opens the fan-assist panel, but only for a user who is in a guild.
            this.uiInnColumns.onHelp = delegate
            {
                if (!this.DeterGuild())
                {
                    return;
                }
                this.fansHelpUI.TryOpen(new object[1], delegate(UIBase ui)
                {
                    this.fansHelpUI.SetShow(true);
                });
            };
            this.uiInnColumns.Load();
            this.uiInnColumns.Show(true, delegate
            {
                this.btnFR.collider.enabled = true;
            });
        }
    }

    public override void SetShow(bool bshow)
    {
        if (bshow)
        {
            // The chat button is hidden while the inn is shown and restored when the inn is
            // hidden, together with the record view.
            MonoMainScene.GetNowScene<GameMainScene>().btnChat.SetActive(false);
            base.gameObject.SetActive(bshow);
        }
        else
        {
            MonoMainScene.GetNowScene<GameMainScene>().btnChat.SetActive(true);
            this.uiInnFR.SetShow(false);
            base.SetShow(false);
        }
    }

    /// <summary>
    /// Returns true when the inn has handled the button, so InnMainBtnCog skips its default
    /// handling.
    /// </summary>
    public bool OnOpenUI(MainBtnType type)
    {
        switch (type)
        {
        case MainBtnType.Home:
            // Home resets the view to columns but returns false, so the default Home action still
            // runs.
            InnMainUI.isFR = false;
            return false;
        // Copy is always claimed by the inn, even when the guild check fails and nothing opens.
        case MainBtnType.Copy:
            if (!this.DeterGuild())
            {
                return true;
            }
            this.myselfHelpUI.TryOpen(new object[1], delegate(UIBase ui)
            {
                this.helpState.SetActive(false);
                ui.SetShow(true);
            });
            return true;
        }
        return false;
    }

    /// <summary>
    /// A guildID of 0 means no guild. In that case a message is shown and false is returned.
    /// </summary>
    private bool DeterGuild()
    {
        if (Global.GetInstance().user.guildID == 0)
        {
            UIAlter.ShowInfo("没有加入粉丝团，无法使用协助");
            return false;
        }
        return true;
    }

    private void Refresh()
    {
        User user = Global.GetInstance().user;
        this.labGold.text = user.ToAllGoldString();
        this.labSilver.text = user.ToMoneyString();
        this.labEnergy.text = user.innEnergy.ToString();
    }
}
