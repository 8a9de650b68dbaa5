/*
 * Shows the player's profile: name, level, job, currencies, team and rank figures, VIP level, head
 * icon, guild name and a stamina-restore countdown. Opening loads guild data first when the player
 * is in a guild. User-update events set a flag that Update turns into a single Refresh. The leave
 * button either dismisses the guild or leaves it, depending on whether the player's id matches the
 * guild's PlayerId, and leaving goes through a confirmation dialog before the server call.
 */
using UnityEngine;

public class UserInfoUI : UIBase
{
    public UILabel userName;

    public UILabel userLv;

    public UILabel userJob;

    public UILabel userTeamPower;

    public UILabel userTeamNum;

    public UILabel userExp;

    public UILabel userMoney;

    public UILabel userVGold;

    public UILabel userGold;

    public UILabel userAcceptFlower;

    public UILabel userSp;

    public UILabel userSpRTime;

    public UILabel userPrestige;

    public UILabel userLingYu;

    public UILabel userShenTong;

    public UILabel userBettleRanking;

    public UILabel userID;

    public UILabel vipText;

    public UICardICO headIco;

    public GameObject vipClick;

    public GameObject chgHeadClick;

    public GameObject leaveClick;

    public UILabel guildName;

    public UIMessage uiMessage;

    public UIPhotoTips photoTips;

    private string leaveMessage = "[4D2D09]是否确定退出粉丝团？[-]";

    /// <summary>
    /// Set by user-update events and cleared in Update, so several updates in one frame cause only
    /// one Refresh.
    /// </summary>
    private bool _bRefresh;

    protected override void Awake()
    {
        base.Awake();
        UIEventListener.Get(this.chgHeadClick).onClick = new UIEventListener.VoidDelegate(this.OnChgHead);
        UIEventListener.Get(this.vipClick).onClick = new UIEventListener.VoidDelegate(this.OnAddVip);
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        Global.GetInstance().Event_UserUpdate.add(new signal.osnet.signals.Signal.listen(this.OnUpdateUser));
        // The leave button is rewired only for a player in a guild. Refresh hides it otherwise.
        if (Global.GetInstance().user.guildID != 0)
        {
            // When the player's id matches the guild's PlayerId, the button dismisses the guild
            // instead of leaving it.
            if (Global.GetInstance().user.playerid == Global.GetInstance().userGuild.PlayerId)
            {
                UIEventListener.Get(this.leaveClick).onClick = delegate(GameObject obj)
                {
                    StarInfoUI.OnDismiss(Global.GetInstance().userGuild, MonoMainScene.GetNowScene<GameMainScene>().starInfoUI.dismissTips);
                };
            }
            else
            {
                UIEventListener.Get(this.leaveClick).onClick = new UIEventListener.VoidDelegate(this.OnLeaveGuild);
            }
        }
        this.Refresh();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        Global.GetInstance().Event_UserUpdate.remove(new signal.osnet.signals.Signal.listen(this.OnUpdateUser));
    }

    private void Update()
    {
        if (this._bRefresh)
        {
            this._bRefresh = false;
            this.Refresh();
        }
    }

    private void OnUpdateUser(object obj)
    {
        this._bRefresh = true;
    }

    private void OnChgHead(GameObject obj)
    {
        object[] objs = new object[1];
        this.photoTips.TryOpen(objs, delegate(UIBase ui)
        {
            ui.SetShow(true);
        });
    }

    private void OnLeaveGuild(GameObject obj)
    {
        if (Global.GetInstance().user.guildID == 0)
        {
            return;
        }
        // Centre the confirmation text before loading the dialog.
        this.uiMessage.labMessage.pivot = UIWidget.Pivot.Center;
        this.uiMessage.Load(this.leaveMessage, delegate
        {
            this.uiMessage.Close();
            UIAlter.Open();
            // The dialog closes on confirm, and the exit request then runs behind the loading
            // indicator.
            NetManager.ExitGuild(MonoMainScene.mono, 0, delegate(bool isfinish)
            {
                if (isfinish)
                {
                    GameMainScene nowScene = MonoMainScene.GetNowScene<GameMainScene>();
                    // On success, close the main UI and this panel, then refresh the labels so the
                    // guild fields show the no-guild state.
                    nowScene.CloseMainUI();
                    this.SetShow(false);
                    UIAlter.ShowInfo("操作成功");
                    this.Refresh();
                }
                else
                {
                    UIAlter.Open(UIAlter.AlterType.LoadFail);
                }
            });
        }, true);
    }

    private void OnAddVip(GameObject obj)
    {
        User user = Global.GetInstance().user;
        InfoUIHelper.ShowVIPDes(user.viplv);
    }

    protected override void OnTryOpen(object[] objs, UIBase.opencallback callback)
    {
        int guildID = Global.GetInstance().user.guildID;
        // The guild data must be loaded before the base open, because Refresh reads
        // userGuild.Name. A failed load routes to OnOpenFail.
        if (guildID > 0)
        {
            GuildDataManager.LoadGuild(MonoMainScene.mono, Global.GetInstance().userGuild, delegate(bool loadok)
            {
                if (loadok)
                {
                    base.OnTryOpen(objs, callback);
                }
                else
                {
                    base.OnOpenFail(objs, callback);
                }
            });
        }
        else
        {
            base.OnTryOpen(objs, callback);
        }
    }

    public void Refresh()
    {
        User user = Global.GetInstance().user;
        this.userName.text = user.maincard.ToNameQLV();
        this.userJob.text = user.jobname;
        this.userLv.text = user.lv.ToString();
        this.userExp.text = user.ToExpString();
        this.userGold.text = user.gold.ToString();
        this.userVGold.text = user.vgold.ToString();
        this.userMoney.text = user.money.ToString();
        this.userLingYu.text = user.lingYuPoint.ToString();
        this.userShenTong.text = user.shenTongPoint.ToString();
        this.userAcceptFlower.text = user.flowernum.ToString();
        this.ReferWatch(user);
        this.userID.text = "ID : " + user.playerid;
        this.userPrestige.text = user.prestige.ToString();
        this.userBettleRanking.text = user.bettleranking.ToString();
        this.userTeamPower.text = user.teampower.ToString();
        // Shows fight cards in use over the team limit, for example "4/6".
        this.userTeamNum.text = Global.GetInstance().rolecards.GetFightCardList(true, 1).Count + "/" + user.GetTeamMaxNum();
        this.vipText.text = user.viplv.ToString();
        this.headIco.Load(user);
        int guildID = Global.GetInstance().user.guildID;
        if (guildID > 0)
        {
            this.leaveClick.SetActive(true);
            this.guildName.text = Global.GetInstance().userGuild.Name;
        }
        else
        {
            this.leaveClick.SetActive(false);
            this.guildName.text = "尚未加入明星";
        }
    }

    private void ReferWatch(User user)
    {
        this.userSp.text = user.ToSpString();
        GameMainScene nowScene = MonoMainScene.GetNowScene<GameMainScene>();
        if (nowScene != null)
        {
            nowScene.baseui.userinfo.Refresh();
        }
        UIStopWatch component = this.userSpRTime.GetComponent<UIStopWatch>();
        // The countdown is the restore interval minus the time since the last stamina sync. For
        // example, with 300 s to restore and 120 s elapsed, it counts down 180 s and then calls
        // ReferWatch again to restart with the same user.
        component.BeginToSecond(MonoMainScene.mono, user.stamRestoreTime - (GameHeartMgr.GetInstance().ServerTime - user.stamServerTime), delegate
        {
            this.ReferWatch(user);
        });
        Debug.Log("ReferWatch:" + (GameHeartMgr.GetInstance().ServerTime - user.stamServerTime).TotalSeconds);
    }
}
