/*
 * Shows one fan-group member's details and builds the actions the viewer may take on them. Load
 * stores the member and callback and wires the close and back buttons. Refresh then fills the
 * labels, and RefreshBtn picks the buttons from the viewer's own job and the member's job. Kicks,
 * job changes and leaving pass through confirmation dialogs in uiMessage before NetManager calls,
 * and successful job changes rerun RefreshBtn. isUpData records that something changed, so closing
 * reports back through onBack.
 */
using UnityEngine;
using System;

/// <summary>
/// 粉丝团成员信息面板
/// </summary>
public class MemberInfoUI : UIBase
{
    public UILabel userJob;
    public UILabel userVipLv;
    public UILabel userTeamPower;
    public UILabel userAcceptFlower;
    public UILabel userBettleRanking;
    public UILabel guildExp;
    public UILabel userMoon;
    public UICard cardShow;
    public GameObject kickClick;
    public GameObject appointClick;
    public GameObject sendMsgClick;
    public GameObject removeClick;
    public GameObject addFriendClick;
    public GameObject leaveClick;
    public GameObject closeClick;
    public UISendEmail sendEmailUI;
    public UIMessage uiMessage;
    public UIWidget uiBtnList;
    public UIWidget uiFansList;
    /// <summary>
    /// Both tweens are created together on the first SetFansBtn call.
    /// </summary>
    private UIOneTween uiBtnTweeen;
    private UIOneTween uiFansTweeen;
    public UISprite btnStar;
    public UISprite btnAssistant;
    public UISprite btnBroker;
    public GameObject btnBack;

    private GuildMember _userinfo;
    /// <summary>
    /// Holds the result of DeterBroker, which CanStarTips reads to choose the star button's dialog.
    /// </summary>
    private bool canStar;
    public UILabel labImpeach;
    public OnBack onBack;
    /// <summary>
    /// Set by kicks and job changes and cleared by Load; closeClick calls onBack only when it is
    /// set.
    /// </summary>
    private bool isUpData;

    /// <summary>
    /// The dialog texts carry NGUI colour tags closed by [-].
    /// </summary>
    private string kickMessage = "[4D2D09]是否确定移除该粉丝？[-]";
    private string leaveMessage = "[4D2D09]是否确定退出粉丝团？[-]";

    protected override void Awake()
    {
        base.Awake();
    }

    /// <summary>
    /// After confirmation, ExitGuild removes the member by player id. Success drops them from
    /// GuildDataManager.fansList, calls onBack at once and hides the panel; failure shows the
    /// LoadFail alert.
    /// </summary>
    void OnKick(GameObject obj)
    {
        isUpData = true;
        uiMessage.labMessage.pivot = UIWidget.Pivot.Center;
        uiMessage.Load(kickMessage, () =>
        {
            uiMessage.Close();
            UIAlter.Open();
            NetManager.ExitGuild(MonoMainScene.mono, _userinfo.playerid, (isfinish) =>
            {
                if (isfinish)
                {
                    GuildDataManager.fansList.Remove(_userinfo);
                    if (onBack != null)
                    {
                        onBack();
                    }
                    UIAlter.ShowInfo("操作成功");
                    SetShow(false);
                }
                else
                {
                    UIAlter.Open(UIAlter.AlterType.LoadFail);
                }
            });
        }, true);
    }

    /// <summary>
    /// Leaving calls ExitGuild with 0 instead of a member id. Success closes the main UI and
    /// returns the window state to GameMain before hiding the panel.
    /// </summary>
    void OnLeave(GameObject obj)
    {
        uiMessage.labMessage.pivot = UIWidget.Pivot.Center;
        uiMessage.Load(leaveMessage, () =>
        {
            uiMessage.Close();
            UIAlter.Open();
            NetManager.ExitGuild(MonoMainScene.mono, 0, (isfinish) =>
            {
                if (isfinish)
                {
                    GameMainScene scene = MonoMainScene.GetNowScene<GameMainScene>();
                    scene.CloseMainUI();
                    Global.GetInstance().gamewindowstate = GameWindowState.GameMain;
                    SetShow(false);
                    UIAlter.ShowInfo("操作成功");
                }
                else
                {
                    UIAlter.Open(UIAlter.AlterType.LoadFail);
                }
            });
        }, true);
    }

    void OnAppoint(GameObject obj)
    {
        SetFansBtn(true);
    }

    /// <summary>
    /// True hides the button list and tweens in the fans list; false does the reverse, which the
    /// back button and a finished job change use.
    /// </summary>
    void SetFansBtn(bool Open)
    {
        if (uiFansTweeen == null)
        {
            uiFansTweeen = UIOneTween.Load(uiFansList.gameObject);
            uiBtnTweeen = UIOneTween.Load(uiBtnList.gameObject);
        }
        if (Open)
        {
            uiBtnList.alpha = 0f;
            uiFansTweeen.Show(true, true, null);
        }
        else
        {
            uiFansList.alpha = 0f;
            uiBtnTweeen.Show(true, true, null);
        }
    }

    /// <summary>
    /// Sets both lists at once without tweens, so each Load starts on the button list.
    /// </summary>
    void RestFansBtn()
    {
        uiFansList.alpha = 0f;
        uiBtnList.alpha = 1f;
    }

    /// <summary>
    /// Removing a post is a change to the Normal job.
    /// </summary>
    void OnRemove(GameObject obj)
    {
        isUpData = true;
        GuildChgJob(GuildJobType.Normal);
    }

    /// <summary>
    /// Sends the job change for this member. A reply of 0 means failure; any other value is the
    /// member's new job, after which the label, buttons and list view are refreshed.
    /// </summary>
    void GuildChgJob(GuildJobType jobType)
    {
        isUpData = true;
        UIAlter.Open();
        // Read before the request because the callback overwrites _userinfo.guildJob.
        bool resetStar = false;
        if (_userinfo.guildJob == GuildJobType.Star)
        {
            resetStar = true;
        }
        NetManager.GuildChgJob(MonoMainScene.mono, _userinfo.playerid, jobType, (obj) =>
        {
            int job = (int)obj;
            if (job != 0)
            {
                _userinfo.guildJob = (GuildJobType)job;
                userJob.text = _userinfo.guildJobName;
                RefreshBtn();
                SetFansBtn(false);
                UIAlter.ShowInfo("操作成功");
                // When the member becomes the star or stops being it, the stored star member is
                // set to Normal and InfoUIHelper.ChangeStar runs.
                if (_userinfo.guildJob == GuildJobType.Star || resetStar)
                {
                    GuildDataManager.StarMember.guildJob = GuildJobType.Normal;
                    InfoUIHelper.ChangeStar();
                }
            }
            else
            {
                UIAlter.Open(UIAlter.AlterType.LoadFail);
            }
        });
    }

    void OnSendMsg(GameObject obj)
    {
        sendEmailUI.Open(_userinfo.playerid, _userinfo.playername, SendType.All, false, 0);
    }

    /// <summary>
    /// Requests friendship by player id only; on reply, an alert with the current alert's default
    /// title reports the request as sent.
    /// </summary>
    void OnAddFirend(GameObject obj)
    {
        UIAlter.Open();
        NetManager.AddFriend(MonoMainScene.mono, string.Empty, string.Empty, _userinfo.playerid, (receive) =>
        {
            UIAlter.Open(UIAlter.nowAlter.DefaultTitle, "申请好友成功", UIAlter.AlterICO.Arrow);
        });
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        Refresh();
    }

    /// <summary>
    /// Reads _userinfo, so Load must run before the panel is first enabled.
    /// </summary>
    void Refresh()
    {
        cardShow.Load(MonoMainScene.mono, _userinfo, CardSize.Big, () => { }, true);
        userJob.text = _userinfo.guildJobName;
        userVipLv.text = _userinfo.viplv.ToString();
        userTeamPower.text = _userinfo.teampower.ToString();
        userBettleRanking.text = _userinfo.bettleranking.ToString();
        guildExp.text = _userinfo.guildExp.ToString();
        userMoon.text = _userinfo.signature;
        RefreshBtn();
    }

    /// <summary>
    /// Picks actions from the viewer's own job in userGuild and the member's job. Each action is
    /// passed true with its handler, or false with none. The three job buttons are set to false
    /// first, so only the broker and star cases turn them back on.
    /// </summary>
    void RefreshBtn()
    {
        InfoUIHelper.SetAlpha(btnAssistant, false, null);
        InfoUIHelper.SetAlpha(btnBroker, false, null);
        InfoUIHelper.SetAlpha(btnStar, false, null);
        switch (Global.GetInstance().userGuild.guildJob)
        {
            // A normal fan gets no appoint, remove or kick actions.
            case GuildJobType.Normal:
                InfoUIHelper.SetAlpha(appointClick, false, null);
                InfoUIHelper.SetAlpha(removeClick, false, null);
                InfoUIHelper.SetAlpha(kickClick, false, null);
                break;
            // An assistant can kick only normal fans, and can remove only to impeach a star,
            // through DeterStar.
            case GuildJobType.Assistant:
                InfoUIHelper.SetAlpha(appointClick, false, null);
                if (!DeterStar())
                {
                    InfoUIHelper.SetAlpha(removeClick, false, null);
                }
                if (_userinfo.guildJob == GuildJobType.Normal)
                {
                    InfoUIHelper.SetAlpha(kickClick, true, OnKick);
                }
                else
                {
                    InfoUIHelper.SetAlpha(kickClick, false, null);
                }
                break;
            // A broker can promote normal fans to assistant, remove assistants, impeach a star,
            // and kick normal fans or assistants.
            case GuildJobType.Broker:
                if (_userinfo.guildJob == GuildJobType.Normal)
                {
                    InfoUIHelper.SetAlpha(btnAssistant, true, (obj) => GuildChgJob(GuildJobType.Assistant));
                    InfoUIHelper.SetAlpha(appointClick, true, OnAppoint);
                }
                else
                {
                    InfoUIHelper.SetAlpha(appointClick, false, null);
                }
                // DeterStar returns true for a star member and has already set removeClick to
                // impeach, so the plain removal is skipped.
                if (!DeterStar())
                {
                    if (_userinfo.guildJob == GuildJobType.Assistant)
                    {
                        InfoUIHelper.SetAlpha(removeClick, true, OnRemove);
                    }
                    else
                    {
                        InfoUIHelper.SetAlpha(removeClick, false, null);
                    }
                }
                if (_userinfo.guildJob == GuildJobType.Normal || _userinfo.guildJob == GuildJobType.Assistant)
                {
                    InfoUIHelper.SetAlpha(kickClick, true, OnKick);
                }
                else
                {
                    InfoUIHelper.SetAlpha(kickClick, false, null);
                }
                break;
            // The star gets the assistant and broker buttons except for the member's current job,
            // can remove assistants and brokers, and can kick others; DeterBroker offers the star
            // button only for brokers.
            case GuildJobType.Star:
                InfoUIHelper.SetAlpha(appointClick, true, OnAppoint);
                DeterBroker();
                InfoUIHelper.SetAlpha(btnAssistant, true, (obj) => GuildChgJob(GuildJobType.Assistant));
                InfoUIHelper.SetAlpha(btnBroker, true, (obj) => GuildChgJob(GuildJobType.Broker));
                if (_userinfo.guildJob == GuildJobType.Star)
                {
                    InfoUIHelper.SetAlpha(appointClick, false, null);
                }
                else if (_userinfo.guildJob == GuildJobType.Assistant)
                {
                    InfoUIHelper.SetAlpha(btnAssistant, false, null);
                }
                else if (_userinfo.guildJob == GuildJobType.Broker)
                {
                    InfoUIHelper.SetAlpha(btnBroker, false, null);
                }
                if (_userinfo.guildJob == GuildJobType.Assistant || _userinfo.guildJob == GuildJobType.Broker)
                {
                    InfoUIHelper.SetAlpha(removeClick, true, OnRemove);
                }
                else
                {
                    InfoUIHelper.SetAlpha(removeClick, false, null);
                }
                InfoUIHelper.SetAlpha(kickClick, true, OnKick);
                break;
        }
        // On the viewer's own entry, friend requests, kicking and messaging are removed, and
        // leaving is offered to everyone except the star.
        addFriendClick.SetActive(!_userinfo.IsMe);
        UIEventListener.Get(addFriendClick).onClick = OnAddFirend;
        if (_userinfo.IsMe)
        {
            leaveClick.SetActive(true);
            if (_userinfo.guildJob == GuildJobType.Star)
            {
                InfoUIHelper.SetAlpha(leaveClick, false, null);
            }
            else
            {
                UIEventListener.Get(leaveClick).onClick = OnLeave;
            }
            InfoUIHelper.SetAlpha(kickClick, false, null);
            InfoUIHelper.SetAlpha(sendMsgClick, false, null);
        }
        else
        {
            InfoUIHelper.SetAlpha(sendMsgClick, true, OnSendMsg);
            leaveClick.SetActive(false);
        }
    }

    /// <summary>
    /// Only a broker can be made star. VIP and level must reach the configured minimums, and the
    /// days since last login must be below StarLastDay; for example, with StarLastDay 7, 3.5 days
    /// passes and 8 fails.
    /// </summary>
    bool DeterBroker()
    {
        if (_userinfo.guildJob == GuildJobType.Broker)
        {
            GameConfigData config = Global.GetInstance().gameConfigData;
            canStar = _userinfo.viplv >= config.StarVIP
                && _userinfo.lv >= config.StarLV
                && config.StarLastDay > (DateTime.Now - _userinfo.lastLoginTime).TotalDays;
            CanStarTips();
        }
        else
        {
            canStar = false;
        }
        return canStar;
    }

    /// <summary>
    /// Either way the star button is active: when the member is eligible, it asks twice before the
    /// Star change; otherwise it explains the requirements.
    /// </summary>
    void CanStarTips()
    {
        if (canStar)
        {
            InfoUIHelper.SetAlpha(btnStar, true, (go) =>
            {
                uiMessage.Load(string.Format("[4d2d09]将 [ff3600]{0}[-] 提升为明星，您将会成为普通粉丝，是否确定？[-]", _userinfo.playername), () =>
                {
                    // The second dialog opens in the first one's close callback, so the two do not
                    // overlap.
                    uiMessage.Close(() =>
                    {
                        uiMessage.Load(string.Format("[4d2d09]请再次确定将 [ff3600]{0}[-] 提升为明星，您将会成为普通粉丝[-]", _userinfo.playername), () =>
                        {
                            GuildChgJob(GuildJobType.Star);
                            uiMessage.Close();
                        }, true);
                    });
                }, true);
            });
        }
        else
        {
            InfoUIHelper.SetAlpha(btnStar, true, (go) =>
            {
                GameConfigData config = Global.GetInstance().gameConfigData;
                uiMessage.Load(string.Format("[4d2d09]提升经济人为[ff3600]明星[-]需要其等级大于 [ff3600]{0}[-] 级，VIP等级达到 [ff3600]{1}[-] 级，离线天数小于 [ff3600]{2}[-] 天[-]", config.StarLV, config.StarVIP, config.StarLastDay), () =>
                {
                    uiMessage.Close();
                }, true);
            });
        }
    }

    /// <summary>
    /// For a star member, turns removeClick into impeachment, which changes the star to Normal
    /// after confirmation. The label text follows the case, and the return value tells callers that
    /// the removal action is taken.
    /// </summary>
    bool DeterStar()
    {
        if (_userinfo.guildJob == GuildJobType.Star)
        {
            InfoUIHelper.SetAlpha(removeClick, true, (go) =>
            {
                uiMessage.Load("[4d2d09]弹劾成功后，您将成为明星，是否确定？[-]", () =>
                {
                    uiMessage.Close();
                    GuildChgJob(GuildJobType.Normal);
                }, true);
            });
            labImpeach.text = "弹劾明星";
            return true;
        }
        labImpeach.text = "解除职务";
        return false;
    }

    /// <summary>
    /// Resets the list view and update flag, stores the member and onBack, wires the close and back
    /// buttons, fills the panel and shows it.
    /// </summary>
    public void Load(GuildMember member, OnBack onBack)
    {
        RestFansBtn();
        isUpData = false;
        cardShow.Init(false);
        _userinfo = member;
        this.onBack = onBack;
        UIEventListener.Get(closeClick).onClick = (go) =>
        {
            // onBack here is the captured parameter, which Load also stores in the field.
            if (isUpData && onBack != null)
            {
                onBack();
            }
        };
        UIEventListener.Get(btnBack).onClick = (go) =>
        {
            SetFansBtn(false);
        };
        Refresh();
        SetShow(true);
    }
}
