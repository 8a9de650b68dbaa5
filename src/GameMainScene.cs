/*
 * Runs the main game scene. It turns a window state into one full-screen panel and manages many
 * overlay panels on top of it. Setting windowstate calls RefreshWindows, which asks the matching
 * panel to open through TryOpenUI. Its OnTryOpenUI callback hides the previous full-screen panel,
 * closes every overlay through CloseMainUI, and then handles one-shot requests left in Global:
 * needOpenDlg through OpenUIEx, and needOpenUI. Every SetXShow helper funnels into the
 * four-argument SetUIShow. In that method, openingUI, isNULL and isClose coordinate opening one
 * panel while a reset-aptitude change still waits for confirmation.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Names a dialog to open once the next full-screen window has finished opening. CheckNeedOpenDlg
/// reads it from Global, passes it to OpenUIEx, and resets it to None.
/// </summary>
public enum NeedOpenDlg
{
    None,                       //不需要打开任何窗口
    CardLvUpUI,                 //需要打开卡牌升级界面
    EquipUI,                    //需要打开装备界面
    /// <summary>
    /// Needs the guild feature unlocked and a non-zero guildID. The guild data is loaded before the
    /// state switches to GuildMap.
    /// </summary>
    GuildMap,     
    ResetAptitudeUI,            //需要打开炼魂阁界面
    PrayUI,                     //需要打开抽卡界面
    GoldShop,                   //需要打开魔神界面
    NCopyUI,                    //需要打开普通副本界面
    ACopyUI,                    //需要打开活动副本界面
    ACopy1,                     //活动1-秘法仙典
    ACopy2,                     //活动2-音律系统
    ACopy3,                     //活动3-清河村
    Arena,                      //需要打开仙斗场界面
    FriendUI,                   //需要打开好友界面
    GuildUI,                    //需要打开明星界面
    UserInfoUI,                 //需要打开仙尊信息界面
    GuildWar,                   //需要打开用户明星战界面
    Babel,                      //需要打开通天塔界面
    CopyLevelInfo,              //需要打开副本类型界面
    SkillUI,                    //需要打开技能界面
    ShareUI,                    //需要打开分享页面
    InnUI,                      //需要打开客栈界面
    SShop,                      //需要打开隐秘商会
}

/// <summary>
/// Some overlays are opened with closeAll true; those become openingUI and then call CloseMainUI,
/// which skips openingUI and so leaves the new panel up.
/// </summary>
public class GameMainScene : MonoMainScene 
{
	//主要UI列表
	public TownMapUI townui;
    public CopyChapterMainUI copychapterui;
	public CopyMapUI copyui;
	public GameMainBaseUI baseui;
	public FriendMainUI frienddlg;
	public FriendInfoUI friendinfodlg;
	public TeamMainUI teamdlg;
	public EquipMainUI equipMainUI;
    public CardLvUpMainUI cardLvUpMainUI;
    public TeamSortMainUI teamSortMainUI;
	public SkillMainUI skillMainUI;
	public ResetAptitudeMainUI resetAptitudeMainUI;
	public EmailMainUI emailMainUI;
	public ArenaMainUI arenaMainUI;
	public WorldMapUI worldMapUI;
	public TaskMapUI taskMapUI;
	public GuildMapUI guildMapUI;
	public NewNpcTalkUI talkUI;
	public TaskInfoUI taskUI;
	public UserInfoUI userInfoUI;
    public HelpInfoUI helpUI;
	public GoldShopMainUI goleShopUI;
	public MemberMainUI memberUI;
	public GuildMainUI guildUI;
	public GuildFunMainUI guildFunUI;
	public StarInfoUI starInfoUI;
	public UIGuildList guildListUI;
	public GuildWarMainUI guildWarMainUI;
    public GuildBossInfoUI bossInfoUI;
    public DayRewardUI dayRewardUI;
    public SystemUI systemUI;
    public BindingAccUI bindingAccUI;
    public ChatMainUI chatMainUI;
    public BabelMainUI babelMainUI;
    public GuildTeamSortUI guildTeamSortUI;
    public StarVsBossUI starVsBossUI;
    public GuildShopUI guildShopUI;
    public HuangGongMainUI huanggongUI;
    public BagMainUI bagMainUI;
    public UIMessage uiOpenFun;
    public UILvUpControl uiLvUpControl;
    public CopyLevelInfoUI copyLevelInfoUI;
    public ActiveCopyLevelInfoUI activeLevelInfoUI;
    public ServerNoteInfoUI serverNoteInfoUI;
    public ActivityNoteInfo activityNoteInfo;
    public SShopMainUI sshopMainUI;
    public UIRaidAccout raidAccoutUI;
    public UIVipDes uiVipDes;
    public CardAtlasUI cardAtlasUI;
    public BlackCloudControl uiBlackCloud;
    public InnMainUI innMainUI;
    public GemMainUI gemMainUI;
    public UIBuyMessage uiBuyMessage;
    public UIBuyBagMessage uiBuyBagMessage;
    public UIOpenFun uiOpenFunTips;
    public RewardUI rewardUI;
    public UITips uiTips;
    public SysNoteCog uiSysNote;
    public ShareInfoUI shareInfoUI;

    //自己的内部UI
    public GameObject mainBtnMask;

    /////////////////////////////////////////////

    GameWindowState _windowstate = GameWindowState.None;

    /// <summary>
    /// Full-screen panel currently shown for the window state; OnTryOpenUI hides it when the next
    /// one opens successfully.
    /// </summary>
    UIBase _lastopenui = null;
    /// <summary>
    /// While true, OnWindowStateUpdate drops incoming state events; OnTryOpenUI clears it after
    /// each open attempt, whether it succeeded or failed.
    /// </summary>
    bool _lock = false;

    public GameObject towBGMask;
    public GameObject goChat;
    public GameObject btnChat;
    /// <summary>
    /// True from the TryOpenUI call until OnTryOpenUI runs, so it marks a full-screen open still in
    /// progress.
    /// </summary>
    public bool ChangeWindow;

    /// <summary>
    /// Panel most recently opened with closeAll true. SetUIShow(false, ...) never hides it, and it
    /// may be shown again after the reset-aptitude panel closes.
    /// </summary>
    UIBase openingUI;   //当前正在打开的ui
    /// <summary>
    /// True when the reset-aptitude panel closed without a confirmation prompt. A later close
    /// request for openingUI itself then just clears openingUI.
    /// </summary>
    bool isNULL;    
    /// <summary>
    /// Guards the deferred reset-aptitude confirmation in SetUIShow so only one onChangeAptitude
    /// callback is pending at a time.
    /// </summary>
    bool isClose = true;

	/// <summary>
	/// Write-only; clearing _lastopenui here means the next OnWindowStateUpdate no longer returns
	/// early at the same-state check.
	/// </summary>
	public bool Lock
	{
		set
		{
			_lock = value;
			_lastopenui = null;
		}
	}

    /// <summary>
    /// Static, so it survives scene reloads; once set true, the enterServer extension data is not
    /// sent again in this process.
    /// </summary>
    public static bool HasEnterServer = false;

    //游戏窗口状态
    /// <summary>
    /// 游戏窗口状态
    /// </summary>
    public GameWindowState windowstate 
    {
        get{return _windowstate;}
        // Assigning the value already held does nothing; any new value immediately reopens panels
        // through RefreshWindows.
        set
        {
            if(_windowstate == value)
                return;

            _windowstate = value;
            RefreshWindows();
        }
    }

    /// <summary>
    /// The subscription here is removed in OnDestroy. Assigning windowstate last lets
    /// RefreshWindows run with the three map panels already hidden.
    /// </summary>
    private void Start()
    {
        // 加载 
        uiLvUpControl.LoadImg();
        NotificationMessageMgr.GetInstance().LoadServerNotificationMsg();
        Global.GetInstance().Event_WindowStateUpdate.add(OnWindowStateUpdate);
		// The three map panels start hidden, so only the one chosen by the window state below
		// becomes visible.
		copychapterui.SetShow(false);
		townui.SetShow(false);
		copyui.SetShow(false);

        // When the new-player flow is locked to the task map, map 100 is selected and TaskMap is
        // forced into both Global and the local state. Otherwise the scene resumes whatever state
        // Global holds.
        if (NewGameHelper.IsLockToTaskMap())
        {
            Global.GetInstance().usertask.selectMap = Global.GetInstance().worldInfoData.FindMap(100);
            // The backing field is written directly here, while the local property below triggers
            // the actual panel refresh.
            Global.GetInstance()._gamewindowstate = GameWindowState.TaskMap;
            windowstate = GameWindowState.TaskMap;
        }
        else
        {
            // Because _windowstate starts as None, any other stored state differs and causes
            // RefreshWindows to run.
            windowstate = Global.GetInstance().gamewindowstate;  
        }

        // The chat entry is hidden at start and revealed after a 2000 delay through a tween in
        // group 4.
        chatMainUI.btnState.SetActive(false);
        goChat.SetActive(false);
        GTimer.AddTimer(mono,2000,delegate(object obj)
	    {
	        goChat.SetActive(true);
			UIOneTween oneTween = UIOneTween.Load(goChat);
			oneTween.DefGroup = 4;
	        oneTween.Show(true, null);
	    });
        // The handler looks up the current scene at click time instead of capturing this instance.
        UIEventListener.Get(btnChat).onClick = delegate {
            GameMainScene main = MonoMainScene.GetNowScene<GameMainScene>();
            main.SetChatMainUIShow(true);
        };
        // Extension data is sent only on the LJ platform with IsUseLJSetExt on, or when Global
        // already reports having entered the server.
        if (!HasEnterServer)
        {
            if (Global.webPlatform == WebPlatform.LJ && Global.IsUseLJSetExt ||
                Global.HasEnterServer)
            {
                HasEnterServer = true;
                PhoneInfo.SetExtData(LJUserExType.enterServer);
            }
        }
        // One-shot flag: it is reset before CheckRefresh runs, so the check happens once per set.
        if (HasCheckRefresh)
        {
            HasCheckRefresh = false;
            CheckRefresh();
        }
    }



    //刷新聊天红点
    

    private void RefershChat()
    {
        // Red dots are only switched on here, never off; OnTryOpenUI hides the tips before each
        // fetch. Nothing happens outside the GameMain scene.
        if (NowScene == ScenesID.GameMain)
        {
            if (ChatDataMessage.hasStarChats || ChatDataMessage.hasPriChats)
            {
                if (chatMainUI != null)
                {
                    if (ChatDataMessage.hasPriChats)
                    {
                        chatMainUI.btnPrivState.SetActive(true);
                    }
                    if (ChatDataMessage.hasStarChats)
                    {
                        chatMainUI.btnState.SetActive(true);
                    }
                    chatMainUI.tips.SetActive(true);
                }
            }
        }
    }


    /// <summary>
    /// Stops chat polling and unsubscribes, so a destroyed scene no longer receives window-state
    /// events.
    /// </summary>
    void OnDestroy()
    {
        ChatDataMessage.StopPoll();
        Global.GetInstance().Event_WindowStateUpdate.remove(OnWindowStateUpdate);
    }

    public override void Update()
    {
        base.Update();
    }

    /// <summary>
    /// The payload is unboxed as an int and cast to GameWindowState. For example, an event carrying
    /// TaskMap while TaskMap is already shown returns early.
    /// </summary>
    void OnWindowStateUpdate(object obj)
    {
        if (_lock)
        {
            return;
        }

        if (_lastopenui != null && windowstate == (GameWindowState)(int)obj)
        {
            return;
        }
        windowstate = (GameWindowState)(int)obj;
    }

    //判断主界面是否有可开启的功能提示
    public bool HasOpenFun()
    {
        // Returns what the helper reports for uiOpenFun; the call also runs whatever display that
        // helper does.
        if(InfoUIHelper.HasOpenFun(uiOpenFun))
        {
            return true;
        }
        return false;
    }
    //任务报告处的判断是否有新功能开放
    public void TaskHasOpenFun()
    {
        Debug.Log("TaskHasOpenFun:判定是否开启新功能");
        // Declared as null first so the anonymous method can refer to itself and unsubscribe.
        OnBack back = null;
        back = delegate
        {
            // The check runs on the first update frame in which TaskTalkUI is no longer open; the
            // handler then removes itself, so it fires at most once per call.
            if (!UIBaseMgr.GetInstance().UIIsOpen("TaskTalkUI"))
            {
                InfoUIHelper.HasOpenFun(uiOpenFun);
                MonoMainScene.OnUpDate -= back;
            }
        };
        MonoMainScene.OnUpDate += back;
    }

    /// <summary>
    /// Only the states listed below open a panel; any other state, such as None, opens nothing and
    /// leaves _lock unchanged.
    /// </summary>
    void RefreshWindows()
    { 
		// Hides the new-function tips whenever the helper finds nothing to show.
		if (!HasOpenFun()) {
			uiOpenFunTips.Close();
		}
        switch (windowstate)
        {
            case GameWindowState.GameMain:   //新手引导判定
                {
                    // Entering the main town runs the new-player state check and clears any
                    // selected task map before the town panel opens.
                    NewStateMgr.GetInstance().CheckAndLoad(MonoMainScene.mono, delegate ()
                        {
                            Global.GetInstance().Event_NewStateUpdate.dispatch();
                        });
                    Global.GetInstance().usertask.selectMap = null;
                    TryOpenUI(townui, OnTryOpenUI);
                }
                break;
            case GameWindowState.Copy:
                {
                    TryOpenUI(copyui, OnTryOpenUI);
                }
                break;
			case GameWindowState.Arena:
				{
					TryOpenUI(arenaMainUI, OnTryOpenUI);
				}
				break;
            case GameWindowState.Babel:
                {
                    TryOpenUI(babelMainUI, OnTryOpenUI);
                }
                break;
			case GameWindowState.TaskMap:
				{
                    TryOpenUI(taskMapUI, OnTryOpenUI);
				}
				break;
			case GameWindowState.GuildMap:
				{
					TryOpenUI(guildMapUI, OnTryOpenUI);
				}
				break;
			case GameWindowState.GuildWar:
				{
					TryOpenUI(guildWarMainUI, OnTryOpenUI);
				}
				break;
            case GameWindowState.Inn:
                {
                    TryOpenUI(innMainUI, OnTryOpenUI);
                }
                break;
        }
    }


    /// <summary>
    /// The panel receives a one-element array holding null as its open argument; callback receives
    /// the panel, or null on failure.
    /// </summary>
    void TryOpenUI(UIBase ui, UIBase.opencallback callback)
    {
        ChangeWindow = true;
        ui.TryOpen(new object[1], callback);
    }

	//UI打开回调
	void OnTryOpenUI(UIBase ui)
	{
        // A null ui means the open failed. The scene then falls back to GameMain: it calls
        // RefreshWindows directly if Global is already GameMain, and otherwise changes Global's
        // state instead.
        ChangeWindow = false;

        //打开指定UI成功则关闭上一个
        if (ui != null)
        {
            if (_lastopenui != null)
            {
                // Hides the old full-screen panel only after the new one has opened, so a failed
                // open leaves the old panel in place.
                _lastopenui.SetShow(false);
            }
            _lastopenui = ui;
            ui.SetShow(true);
        }
        else
        {
            Trace.LogWarning("OnTryOpenUIFail:" + ui);
            _lock = false;
            if (Global.GetInstance().gamewindowstate == GameWindowState.GameMain)
            {
                RefreshWindows();
            }
            else
            {
                Global.GetInstance().gamewindowstate = GameWindowState.GameMain;
            }
            return;
        }

        //打开UI成功所作的动作
        //把菜单按钮关掉
        CloseMainUI();

        CheckNeedOpenDlg();

        // A panel queued in Global opens with closeAll false, so it does not trigger another
        // CloseMainUI; it is then cleared to run once.
        if (Global.GetInstance().needOpenUI != null)
        {
            SetUIShow(true, Global.GetInstance().needOpenUI, false);
            Global.GetInstance().needOpenUI = null;
        }

        if (Global.GetInstance().gamewindowstate == GameWindowState.GameMain)
        {
            // The daily reward can be blocked by the bind prompt. Example: an unbound user at
            // level 20 with BindAccLV 15, not on WP8, sees the prompt first, and choosing to
            // ignore it then opens the reward.
            if (Global.GetInstance().userDayReward.CanReward)
            {
                //若需要绑定提示
				if (!Global.GetInstance().useracc.hasBindAcc && Global.GetInstance().user.lv >= Global.GetInstance().gameConfigData.BindAccLV && Global.webPlatform != WebPlatform.WP8)
                {
                    // Both button handlers restore the default labels and clear guideChecked
                    // before opening the next panel, so the shared message box is not left in this
                    // mode.
                    uiBuyMessage.guideChecked = guideUI.GuideIsOpen;
                    uiBuyMessage.SetLab("前往绑定", "暂时忽略");
                    uiBuyMessage.Load("[4d2d09]您目前在使用“快速登录”，为了安全起见建议您绑定“注册账号”进行登录[-]",
                        delegate(){ 
                            uiBuyMessage.Close(); 
                            uiBuyMessage.SetDefLab();
                            uiBuyMessage.guideChecked = null;
                            SetBindingAccUIShow(true); 
                        },
                        delegate(){ 
                            uiBuyMessage.Close(); 
                            uiBuyMessage.SetDefLab();
                            uiBuyMessage.guideChecked = null; 
                            SetDayRewardUIShow(true); 
                        },
                        true);
                }
                else
                {
                    SetDayRewardUIShow(true);
                }
            }
        }

        //芜湖,那就去拉去聊天消息吧
        chatMainUI.tips.SetActive(false);
        // Each open fetches world chat again; both the finish callback and the list callback only
        // refresh the red dots.
        ChatDataMessage.GetChatMsg(ChatType.World, true,delegate(bool isfinish)
        {
                RefershChat();
        }, delegate(List<Chat> chatList, bool isRefersh)
        {
                RefershChat();
        });
		baseui.RefreshShow();
		_lock = false;
	}

    /// <summary>
    /// 打开指定UI
    /// </summary>
    /// <param name="openType"></param>
    public void OpenUIEx(NeedOpenDlg openType)
    {
        // Feature-gated cases show a message and return without opening anything. Arena, Babel,
        // Inn, GuildMap and GuildWar switch the full-screen state through Global; the other cases
        // open an overlay.
        switch (openType)
        {
            case NeedOpenDlg.None:
                return;
            case NeedOpenDlg.CardLvUpUI:
                SetCardLvUpShow(true);
                break;
            case NeedOpenDlg.EquipUI:
                if (!InfoUIHelper.IsOpenFun(OpenFunType.EquipLvUp))
                {
                    UIAlter.ShowInfo("装备强化功能还未开放!");
                    return;
                }
                SetEquipUIShow(true);
                return;
            case NeedOpenDlg.ResetAptitudeUI:
                if (!InfoUIHelper.IsOpenFun(OpenFunType.ResetAptitude))
                {
                    UIAlter.ShowInfo("炼魂阁功能还未开放!");
                    return;
                }
                SetResetAptitudeUIShow(true);
                break;
            case NeedOpenDlg.CopyLevelInfo:
                SetCopyLevelInfoUIShow(true);
                break;    
            case NeedOpenDlg.NCopyUI:
                // The index picks the copy chapter tab: 0 for normal copies, 1 for activity copies
                // in the ACopyUI case below.
                SetCopyUIShow(true,0);
                break;
            case NeedOpenDlg.Arena:
                if (!InfoUIHelper.IsOpenFun(OpenFunType.Arena))
                {
                    UIAlter.ShowInfo("仙斗场功能还未开放!");
                    return;
                }
                Global.GetInstance().gamewindowstate = GameWindowState.Arena;
                break;
            case NeedOpenDlg.PrayUI:
                SetGoldShopUIShow(true, GoldShopDlgShowState.Pray);
                break;
            case NeedOpenDlg.GoldShop:
                SetGoldShopUIShow(true, GoldShopDlgShowState.GoldShop);
                break;
            case NeedOpenDlg.ACopyUI:
                SetCopyUIShow(true, 1);
                break;
            case NeedOpenDlg.ACopy1:
                // Each activity entry passes a fixed copy id that EnterActiveCopy looks for in the
                // server's active-copy list.
                EnterActiveCopy(2103);
                break;
            case NeedOpenDlg.ACopy2:
                EnterActiveCopy(2104);
                break;
            case NeedOpenDlg.ACopy3:
                EnterActiveCopy(2106);
                break;
            case NeedOpenDlg.FriendUI:
                SetFriendDlgShow(true);
                break;
            case NeedOpenDlg.GuildMap:
                if (!InfoUIHelper.IsOpenFun(OpenFunType.Guild))
                {
                    UIAlter.ShowInfo("明星功能还未开放!");
                    return;
                }
                // GuildMap and GuildWar require membership (non-zero guildID), while GuildUI
                // further down requires not being a member.
                if (Global.GetInstance().user.guildID == 0)
                {
                    UIAlter.ShowInfo("还未加入明星,请先加入明星或成为明星!");
                    return;
                }
                // Shows the waiting indicator during the guild load; on success it closes and the
                // state changes, and on failure an error message is shown.
                UIAlter.Open();
                GuildDataManager.LoadGuild(MonoMainScene.mono, Global.GetInstance().userGuild, delegate(bool loadok)
                {
                    if (loadok)
                    {
                        UIAlter.Close();
                        Global.GetInstance().gamewindowstate = GameWindowState.GuildMap;
                    }
                    else
                    {
                        UIAlter.ShowInfo("进入明星失败,请重新尝试!");
                    }
                });
                break;
            case NeedOpenDlg.Babel:
                if(!InfoUIHelper.IsOpenFun(OpenFunType.Babel))
                {
                    UIAlter.ShowInfo("通天塔功能还未开放!");
                    return;
                }
                Global.GetInstance().gamewindowstate = GameWindowState.Babel;
                break;
            case NeedOpenDlg.GuildUI:
                if (!InfoUIHelper.IsOpenFun(OpenFunType.Guild))
                {
                    UIAlter.ShowInfo("明星功能还未开放!");
                    return;
                }
                if (Global.GetInstance().user.guildID != 0)
                {
                    UIAlter.ShowInfo("已经加入明星!");
                    return;
                }
                SetGuildUIShow(true);
                break;
            case NeedOpenDlg.UserInfoUI:
                SetUserInfoShow(true);
                break;
            case NeedOpenDlg.GuildWar:
                if (!InfoUIHelper.IsOpenFun(OpenFunType.Guild))
                {
                    UIAlter.ShowInfo("明星功能还未开放!");
                    return;
                }
                if (Global.GetInstance().user.guildID == 0)
                {
                    UIAlter.ShowInfo("还未加入明星,请先加入明星或成为明星!");
                    return;
                }
                UIAlter.Open();
                GuildDataManager.LoadGuild(MonoMainScene.mono,Global.GetInstance().userGuild, delegate(bool loadok)
                {
                    if (loadok)
                    {
                        UIAlter.Close();
                        Global.GetInstance().gamewindowstate = GameWindowState.GuildWar;
                    }
                    else
                    {
                        UIAlter.ShowInfo("进入明星失败,请重新尝试!");
                    }
                });
                break;
            case NeedOpenDlg.SkillUI:
                if (!InfoUIHelper.IsOpenFun(OpenFunType.SkillMain))
                {
                    UIAlter.ShowInfo("翰林院功能还未开放!");
                    return;
                }
                SetSkillUIShow(true);
                break;
            case NeedOpenDlg.ShareUI:
                SetShareInfoUI(true);
                break;
            case NeedOpenDlg.InnUI:
                if (!InfoUIHelper.IsOpenFun(OpenFunType.Inn))
                {
                    UIAlter.ShowInfo("客栈功能还未开放!");
                    return;
                }
                Global.GetInstance().gamewindowstate = GameWindowState.Inn;
                break;
            case NeedOpenDlg.SShop:
                if (!InfoUIHelper.IsOpenFun(OpenFunType.SShop))
                {
                    UIAlter.ShowInfo("隐秘商会还未开放!");
                    return;
                }
                SetSShopShow(true);
                break;
        }
    }

    //进入指定的活动副本
    private void EnterActiveCopy(int copyid)
    {
        // Fetches the active copy list, finds the entry with the given id, checks level and
        // opening time, and then switches to the Copy state with that copy selected.
        UIAlter.Open();
        NetManager.GetActiveCopyList(MonoMainScene.mono, (NetReceive receive) =>
        {
            if (receive.isComplate)
            {
                if (receive.body.IsArray)
                {
                    // The first entry whose CopyID matches decides the result; the return after
                    // handling it means the "none open" message appears only when no entry
                    // matches.
                    List<ActiveCopyItem> listAItems = JsonListBase<ActiveCopyItem>.Deserializes(receive.body.listData);
                    foreach (ActiveCopyItem copy in listAItems)
                    {
                        if (copy.CopyID == copyid)
                        {
                            if (!copy.CanJoin)
                            {
                                UIAlter.ShowInfo("当前活动副本需要等级" + copy.Copy.openlevel + "开启");
                                return;
                            }
                            if (!copy.Opening)
                            {
                                UIAlter.ShowInfo("当前活动副本没有开启");
                                return;
                            }
                            // With no chapter selected, user copy data is loaded before the
                            // selection is made; otherwise the selection is set straight away.
                            if (Global.GetInstance().usercopy.selectchapter == null)
                            {
                                Global.GetInstance().usercopy.LoadUserCopy(this, delegate(bool loadok)
                                {
                                    if (loadok)
                                    {
                                        UIAlter.Close();
                                        // lastCopyLevel is cleared and both the plain copy and the
                                        // activity entry are stored before the state change, so
                                        // the Copy panel opens with this selection.
                                        Global.GetInstance().usercopy.lastCopyLevel = null;
                                        Global.GetInstance().usercopy.selectcopy = copy.Copy;
                                        Global.GetInstance().usercopy.selectActiveCopy = copy;
                                        Global.GetInstance().gamewindowstate = GameWindowState.Copy;
                                    }
                                    else
                                    {
                                        Trace.Log("LoadUserCopy fail!!!");
                                        UIAlter.ShowInfo("加载副本信息失败，请重新尝试!");
                                    }
                                });
                            }
                            else
                            {
                                UIAlter.Close();
                                Global.GetInstance().usercopy.lastCopyLevel = null;
                                Global.GetInstance().usercopy.selectcopy = copy.Copy;
                                Global.GetInstance().usercopy.selectActiveCopy = copy;
                                Global.GetInstance().gamewindowstate = GameWindowState.Copy;
                            }
                            return;
                        }
                    }
                    UIAlter.ShowInfo("当前没有开启的活动副本");
                }
                else
                {
                    UIAlter.ShowInfo("当前没有开启的活动副本");
                }
            }
            else
            {
                UIAlter.ShowInfo("当前没有开启的活动副本");
            }
        });
    }

    /// <summary>
    /// 检测需要开启的窗口
    /// </summary>
    private void CheckNeedOpenDlg()
    {
        // Consumes the pending request: it runs once and is reset to None, so a later window
        // change does not reopen it.
        OpenUIEx(Global.GetInstance().needOpenDlg);
        Global.GetInstance().needOpenDlg = NeedOpenDlg.None;
    }

	//菜单界面快捷按钮关掉
	public void CloseMainUI()
	{
		// Runs first: in SetUIShow, closing this panel is also where openingUI gets shown again,
		// either at once or after the player confirms.
		SetResetAptitudeUIShow(false);
		SetFriendDlgShow(false);
		SetTeamDlgShow(false);
		SetCardLvUpShow(false);
		SetEquipUIShow(false);
		SetTeamSortUIShow(false);
		SetSkillUIShow(false);
		SetEmailUIShow(false);
		
		//打开副本或世界地图界面的时候都把这两个快捷界面关掉
		SetCopyUIShow(false);
		SetWorldMapUIShow(false);
		
		SetUserInfoShow(false);
		SetGoldShopUIShow(false);
		SetMemberUIShow(false);
		SetGuildUIShow(false);
		SetGuildFunUIShow(false);
		SetStarInfoUIShow(false);
        SetGuildBossUIShow(false, null);
        SetSystemUIShow(false);
        SetChatMainUIShow(false);
        SetBindingAccUIShow(false);
        SetStarVsBossUIShow(false);
        SetHuangGongUIShow(false);
        SetDayRewardUIShow(false);
        SetCardAtlasUIShow(false);
        SetBagUIShow(false);
		
		SetUIShow(false,guildListUI);

        SetHelpInfoShow(false, E_GameHelpType.None);
        SetActiveLevelInfoUIShow(false);
        SetCopyLevelInfoUIShow(false);
        SetServerNoteUIShow(false);
        SetGemUIShow(false);
        // Some panels are hidden directly with SetShow or SetActive instead of through SetUIShow,
        // so the openingUI exception does not apply to them.
        arenaMainUI.uiArenaEquip.SetShow(false);
        mainBtnMask.SetActive(false);

        SetActivityNoteUIShow(false);
        talkUI.SetShow(false);
        taskUI.SetShow(false);
        SetGuildShopUIShow(false);
	}

    public void SetFriendDlgShow(bool bshow)
    {
        // The friend detail panel is deactivated whether the friend list is being opened or
        // closed.
        AddSetActive(friendinfodlg.gameObject, false);
        SetUIShow(bshow, frienddlg);
    }
    //打开好友信息界面
    public void OpenFriendInfoDlg(FriendSample friendsample)
    {
        // The friend is assigned before TryOpen so the panel has its data when opened; it is shown
        // directly without closing other overlays.
        friendinfodlg.friend = friendsample;
        friendinfodlg.TryOpen(new System.Object[1], delegate(UIBase ui)
        {
            ui.SetShow(true);
        });
    }
    public void SetTeamDlgShow(bool bshow)
    {
        // The check applies only when showing; a hide request always goes through.
        if(bshow && !NewGameHelper.CanOpenTeam())
        {
            return;
        }
        SetUIShow(bshow, teamdlg);
    }

    public void SetOtherTeamDlgShow(bool bshow, UserTeam team)
    {
        SetUIShow(bshow, teamdlg, false, team);
    }

    public void SetCardLvUpShow(bool bshow)
    {
        // The cast routes the call to the RoleCard overload, which ends up passing a null card.
        SetCardLvUpShow(bshow, (RoleCard)null);
    }

    public void SetCardLvUpShow(bool bshow, RoleCard card)
    {
        SetCardLvUpShow(bshow, card, false);
    }

    public void SetCardLvUpShow(bool bshow, System.Object obj)
    {
        SetUIShow(bshow, cardLvUpMainUI, true, obj);
    }

    public void SetCardLvUpShow(bool bshow,RoleCard card,bool lvup)
    {
        // With lvup true the card is wrapped in a one-element list; otherwise the bare card is
        // passed. The panel receives different argument types for the two modes.
        if (lvup)
        {
            SetUIShow(bshow, cardLvUpMainUI, true, new List<RoleCard>() { card });
        }
        else 
        {
            SetUIShow(bshow, cardLvUpMainUI, true, card);
        }
    }

    public void SetResetAptitudeUIShow(bool bshow)
    {
        SetUIShow(bshow, resetAptitudeMainUI, false);
    }

    public void SetCopyLevelInfoUIShow(bool bshow)
    {
        SetUIShow(bshow, copyLevelInfoUI, false);
    }

    public void SetActiveLevelInfoUIShow(bool bshow)
    {
        SetUIShow(bshow, activeLevelInfoUI, false);
    }

    public void SetServerNoteUIShow(bool bshow)
    {
        SetUIShow(bshow, serverNoteInfoUI, false);
    }

    public void SetActivityNoteUIShow(bool bshow)
    {
        SetUIShow(bshow, activityNoteInfo, false);
    }

    public void SetSShopShow(bool bshow)
    {
        SetUIShow(bshow, sshopMainUI, false);
    }

    public void SetEquipUIShow(bool bshow)
    {
        SetUIShow(bshow, equipMainUI);
    }

    public void SetEquipUIShow(bool bshow, System.Object obj)
    {
        SetUIShow(bshow, equipMainUI, true, obj);
    }

    public void SetGemUIShow(bool bshow)
    {
        SetUIShow(bshow, gemMainUI);
    }

    public void SetTeamSortUIShow(bool bshow)
    {
        if (!bshow)
        {
            teamSortMainUI.SetShow(false);
            return;
        }
    }


    public void SetSkillUIShow(bool bshow)
    {
        // Defaults to keeping other overlays open and starting in the SkillLead state.
        SetSkillUIShow(bshow,false, SkillUIState.SkillLead);
    }
    public void SetSkillUIShow(bool isShow, bool isCloseAll, SkillUIState skillState)
    {
        SetUIShow(isShow, skillMainUI, isCloseAll, skillState);
    }

    public void SetShareInfoUI(bool bshow)
    {
        SetUIShow(bshow, shareInfoUI, false);
    }

    public void SetInnUIShow(bool bshow)
    {
        SetUIShow(bshow, innMainUI, false);
    }

    public void SetBagUIShow(bool bshow)
    {
        SetUIShow(bshow, bagMainUI, false);
    }

	public void SetEmailUIShow(bool bshow)
	{
		SetUIShow(bshow, emailMainUI, false);
	}

    public void SetCopyUIShow(bool bshow)
    {
        SetUIShow(bshow, copychapterui);
    }

    public void SetCopyUIShow(bool bshow, int idx)
    {
        SetUIShow(bshow, copychapterui, true, idx);
    }

    public void SetWorldMapUIShow(bool bshow)
    {
        // As with the team panel, only showing is gated; hiding always proceeds.
        if(bshow && !NewGameHelper.CanShowWorldMap())
        {
            return;
        }
        SetUIShow(bshow, worldMapUI);
    }

	public void SetWorldMapUIShow(bool bshow, TaskMapItem taskmap)
	{
        SetUIShow(bshow, worldMapUI, true, taskmap);
	}

    public void SetGoldShopUIShow(bool bshow)
    {
        // Defaults to the gold shop page; OpenUIEx opens the same panel on the Pray page instead.
        SetGoldShopUIShow(bshow, GoldShopDlgShowState.GoldShop);
    }

    public void SetGoldShopUIShow(bool bshow, GoldShopDlgShowState state)
    {
        SetUIShow(bshow, goleShopUI, true, state);
    }

    public void SetMemberUIShow(bool bshow)
    {
        SetUIShow(bshow, memberUI);
    }

    public void SetGuildFunUIShow(bool bshow)
    {
        SetUIShow(bshow, guildFunUI);
    }

    public void SetGuildRankUIShow(bool bshow)
    {
        SetUIShow(bshow, guildListUI);
    }

    public void SetStarInfoUIShow(bool bshow)
    {
        SetUIShow(bshow, starInfoUI);
    }

    public void SetGuildBossUIShow(bool bshow,GuildBossItem enemy)
    {
        SetUIShow(bshow, bossInfoUI, true, enemy);
    }

    public void SetGuildUIShow(bool bshow)
    {
        SetUIShow(bshow, guildUI, false);
    }

    //信息界面
    public void SetUserInfoShow(bool bshow)
    {
        SetUIShow(bshow, userInfoUI, false);
    }

    public void SetHelpInfoShow(bool bshow,E_GameHelpType type)
    {
        SetUIShow(bshow, helpUI, false, type);
    }

    public void SetSystemUIShow(bool bshow)
    {
        SetUIShow(bshow,systemUI);
    }

    public void SetChatMainUIShow(bool bshow)
    {
        SetUIShow(bshow, chatMainUI);
    }

    public void SetChatMainUIShow(bool bshow, Chat chat)
    {
        SetUIShow(bshow, chatMainUI, true, chat);
    }

    public void SetBindingAccUIShow(bool bshow)
    {
        SetUIShow(bshow, bindingAccUI, false);
    }

    public void SetStarVsBossUIShow(bool bshow)
    {
        SetUIShow(bshow, starVsBossUI);
    }

    public void SetGuildShopUIShow(bool bshow)
    {
        SetUIShow(bshow, guildShopUI);
    }

    public void SetHuangGongUIShow(bool bshow)
    {
        SetUIShow(bshow, huanggongUI);
    }

    public void SetDayRewardUIShow(bool bshow)
    {
        SetUIShow(bshow, dayRewardUI, false);
    }

    public void SetCardAtlasUIShow(bool bshow)
    {
        SetUIShow(bshow, cardAtlasUI, false);
    }

    public void SetMainBtnMask(bool bshow)
    {
        mainBtnMask.SetActive(bshow);
    }

    /// <summary>
    /// The background mask is on while any listed overlay is open. Some panels are tested by isOpen
    /// and others by activeSelf.
    /// </summary>
    protected override void CheckMask()
    {
        if (frienddlg.isOpen || cardLvUpMainUI.isOpen || emailMainUI.isOpen || skillMainUI.isOpen || teamSortMainUI.isOpen || teamdlg.isOpen ||
            equipMainUI.isOpen || resetAptitudeMainUI.isOpen ||
            arenaMainUI.uiArenaEquip.activeSelf || goleShopUI.isOpen || copychapterui.activeSelf || memberUI.isOpen || guildUI.isOpen || starInfoUI.activeSelf || guildListUI.activeSelf ||
            guildFunUI.activeSelf || systemUI.activeSelf || chatMainUI.isOpen || guildTeamSortUI.activeSelf || starVsBossUI.activeSelf || huanggongUI.activeSelf || dayRewardUI.activeSelf ||
            bagMainUI.isOpen || sshopMainUI.isOpen || gemMainUI.isOpen || guildShopUI.isOpen)
        {
            towBGMask.SetActive(true);
        }
        else
        {
            towBGMask.SetActive(false);
        }
    }
    //打开
    /// <summary>
    /// 打开或关闭指定UI信息
    /// </summary>
    /// <param name="bshow">如果是false表示关闭,否则表示打开</param>
    /// <param name="uiBase"></param>
    public void SetUIShow(bool bshow, UIBase uiBase)
    {
        // The two-argument form closes other overlays after opening, unlike the calls that pass
        // closeAll false.
        SetUIShow(bshow, uiBase, true, null);
    }
    public void SetUIShow(bool bshow, UIBase uiBase, bool closeAll)
    {
        SetUIShow(bshow, uiBase, closeAll, null);
    }
    /// <summary>
    /// 打开或关闭指定UI信息
    /// </summary>
    /// <param name="bshow">如果是false表示关闭,否则表示打开</param>
    /// <param name="uiBase"></param>
    /// <param name="obj">需要传进去的参数</param>
    public void SetUIShow(bool bshow, UIBase uiBase, object obj)
    {
        SetUIShow(bshow, uiBase, true, obj);
    }

	/// <summary>
	/// Closing: openingUI is never hidden here. The reset-aptitude panel may ask for confirmation
	/// before hiding. Opening: TryOpen's callback either closes all other overlays or waits for a
	/// pending aptitude change to be confirmed.
	/// </summary>
	public void SetUIShow(bool bshow,UIBase uiBase,bool closeAll, object obj)
	{
        if (!bshow)
        {
			// This branch is picked by the GameObject name, not the type; the as-cast relies on
			// that name belonging to a ResetAptitudeMainUI.
			if(uiBase != openingUI && (uiBase).name == "Anchor_ResetAptitude")
			{
				ResetAptitudeMainUI resetUI = uiBase as ResetAptitudeMainUI;
                
				// An active aptitude result is on screen, so closing waits for ConfirmMessage. The
				// new openingUI is shown and cleared only inside that callback.
				if (resetUI.activeSelf && resetUI.resetAptitudeUI.activeSelf && resetUI.resetAptitudeUI.ActiveShow.activeSelf)
				{
					isNULL = false;
					resetUI.resetAptitudeUI.ConfirmMessage(
						delegate{
							uiBase.SetShow(false);
							if(!isNULL && openingUI != null)
							{
								openingUI.SetShow(true);
								openingUI = null;
							}
					});
				}
				else
				{
					// Nothing to confirm: the panel is hidden and openingUI is shown at once.
					// isNULL true lets a later close request for openingUI just clear it.
					isNULL = true;
					uiBase.SetShow(false);
					if(openingUI != null)
					{
						openingUI.SetShow(true);
						
					}
				}
			}
			else if(uiBase != openingUI)
			{
				uiBase.SetShow(false);
			}
			else if(uiBase == openingUI && isNULL)
			{
				openingUI = null;
			}
            return;
        }

        //打开
		uiBase.TryOpen(obj, delegate(UIBase ui)
        {
			// This branch does not itself call SetShow(true). The panel is shown from the
			// reset-aptitude close branch that CloseMainUI runs first.
			if(closeAll)
			{
				openingUI = ui;
				CloseMainUI();
			}
			else if (resetAptitudeMainUI.resetAptitudeUI.Ischange && isClose)
			{
				isClose = false;
				resetAptitudeMainUI.resetAptitudeUI.onChangeAptitude = delegate
				{
					resetAptitudeMainUI.resetAptitudeUI.onChangeAptitude = null;
					resetAptitudeMainUI.resetAptitudeUI.Ischange = false;
					SetResetAptitudeUIShow(false);
					ui.SetShow(true);
					isClose = true;
				};
				resetAptitudeMainUI.resetAptitudeUI.ConfirmMessage();
			}
			else
			{

				ui.SetShow(true);
			}

            // The panel's collider is disabled over the main town and enabled on every other
            // full-screen state.
            if (ui.collider != null)
            {
                if(Global.GetInstance().gamewindowstate == GameWindowState.GameMain)
                {
                    ui.collider.enabled = false;
                }
                else
                {
                    ui.collider.enabled = true;
                }
            }


        });
    }
}
