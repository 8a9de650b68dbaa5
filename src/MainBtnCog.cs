/*
 * Drives the main screen's bottom bar: it sizes the experience bar from the user's experience rate
 * and opens or closes the matching panel when a button reports a click. It listens to the global
 * user-update event only while enabled and refreshes the bar on each update. Most buttons toggle a
 * panel by asking UIBaseMgr whether it is already open. Home and GuildMap instead switch the
 * global window state.
 */
using UnityEngine;

public class MainBtnCog : MonoBehaviour
{
    public GameMainScene mainscene
    {
        get
        {
            // Resolved on every access, so it always refers to the scene that is current at the
            // time of the click.
            return MonoMainScene.GetNowScene<GameMainScene>();
        }
    }

    /// <summary>
    /// Full width of the experience bar in pixels, used when the rate is 1.
    /// </summary>
    protected const int EXP_BAR_LENGTH = 544;

    /// <summary>
    /// 经验进度条
    /// </summary>
    public UISprite expBar;

    /// <summary>
    /// 世界地图按钮
    /// </summary>
    public GameObject worldMapBtn;

    /// <summary>
    /// 副本按钮
    /// </summary>
    public GameObject copyBtn;

    /// <summary>
    /// 金币商店按钮
    /// </summary>
    public GameObject goldShopBtn;

    /// <summary>
    /// 出战按钮
    /// </summary>
    public GameObject teambtn;

    /// <summary>
    /// Passed with the Help button so the help panel knows which topic to show.
    /// </summary>
    public E_GameHelpType helpType;

    /// <summary>
    /// 经验进度条UI动画
    /// </summary>
    public UIAnchor expEffectAnchor;

    /// <summary>
    /// cog开启时
    /// </summary>
    protected virtual void OnEnable()
    {
        // Refresh right after subscribing so the bar is correct even if no update arrives.
        Global.GetInstance().Event_UserUpdate.add(OnUpdateUser);
        Refresh();
    }

    /// <summary>
    /// cog关闭时
    /// </summary>
    protected virtual void OnDisable()
    {
        Global.GetInstance().Event_UserUpdate.remove(OnUpdateUser);
    }

    /// <summary>
    /// 用户信息更新
    /// </summary>
    private void OnUpdateUser(object obj)
    {
        // Refresh is wrapped in MonoMainScene.MainCallBack instead of being called directly from
        // the event handler.
        MonoMainScene.MainCallBack(delegate(object obj2)
        {
            Refresh();
        });
    }

    /// <summary>
    /// 刷新显示
    /// </summary>
    public virtual void Refresh()
    {
        if (expBar != null)
        {
            // Width scales with the experience rate, for example a rate of 0.5 gives 544 * 0.5 =
            // 272 pixels. The cast truncates the fraction.
            expBar.width = (int)(EXP_BAR_LENGTH * Global.GetInstance().user.GetExpRate());
            // Only run when expBar is set, because both sit inside the same null check.
            expEffectAnchor.RunOnce();
        }
    }

    public virtual void OnClickBtn(MainBtnType type)
    {
        // All bottom buttons are ignored while the level-up talk flag is set.
        if (Global.GetInstance().talkLvUp)
        {
            return;
        }
        switch (type)
        {
            case MainBtnType.Home:  //首页
                // Nothing happens if the main window is already showing. A guide message is sent
                // only when leaving the task map.
                if (Global.GetInstance().gamewindowstate != GameWindowState.GameMain)
                {
                    if (Global.GetInstance().gamewindowstate == GameWindowState.TaskMap)
                    {
                        GuideMgr.GetInstance().SendGuideMsg("点击剧情副本返回按钮");
                    }
                    if (Global.GetInstance().gamewindowstate == GameWindowState.Copy)
                    {
                        // Leaving the copy view records the copy chapter panel in needOpenUI.
                        Global.GetInstance().needOpenUI = mainscene.copychapterui;
                    }
                    Global.GetInstance().gamewindowstate = GameWindowState.GameMain;
                }
                break;
            case MainBtnType.Copy:  //副本
                // Each panel button below works as a toggle: it closes the panel if UIBaseMgr
                // reports it open, and opens it otherwise.
                if (UIBaseMgr.GetInstance().UIIsOpen("CopyChapterMainUI"))
                {
                    mainscene.SetCopyUIShow(false);
                }
                else
                {
                    mainscene.SetCopyUIShow(true);
                }
                break;
            case MainBtnType.Map:   //世界地图
                if (UIBaseMgr.GetInstance().UIIsOpen("WorldMapUI"))
                {
                    mainscene.SetWorldMapUIShow(false);
                }
                else
                {
                    mainscene.SetWorldMapUIShow(true);
                }
                break;
            case MainBtnType.GoldShop:  //金币商店
                if (UIBaseMgr.GetInstance().UIIsOpen("GoldShopMainUI"))
                {
                    mainscene.SetGoldShopUIShow(false);
                }
                else
                {
                    mainscene.SetGoldShopUIShow(true);
                }
                break;
            case MainBtnType.Friend:    //好友
                if (UIBaseMgr.GetInstance().UIIsOpen("FriendMainUI"))
                {
                    mainscene.SetFriendDlgShow(false);
                }
                else
                {
                    mainscene.SetFriendDlgShow(true);
                }
                break;
            case MainBtnType.System:    //系统
                if (UIBaseMgr.GetInstance().UIIsOpen("SystemUI"))
                {
                    mainscene.SetSystemUIShow(false);
                }
                else
                {
                    mainscene.SetSystemUIShow(true);
                }
                break;
            case MainBtnType.Bag:   //背包
                if (UIBaseMgr.GetInstance().UIIsOpen("BagMainUI"))
                {
                    mainscene.SetBagUIShow(false);
                }
                else
                {
                    mainscene.SetBagUIShow(true);
                }
                break;
            case MainBtnType.GuildMap:  //公会大厅
                // The guild hall is a window state, not a toggled panel, so pressing it again
                // while already there does nothing.
                if (Global.GetInstance().gamewindowstate != GameWindowState.GuildMap)
                {
                    Global.GetInstance().gamewindowstate = GameWindowState.GuildMap;
                }
                break;
            case MainBtnType.Team:  //阵型
                if (UIBaseMgr.GetInstance().UIIsOpen("TeamMainUI"))
                {
                    mainscene.SetTeamDlgShow(false);
                }
                else
                {
                    mainscene.SetTeamDlgShow(true);
                }
                break;
            case MainBtnType.Help:  // 帮助界面
                if (UIBaseMgr.GetInstance().UIIsOpen("HelpInfoUI"))
                {
                    mainscene.SetHelpInfoShow(false, this.helpType);
                }
                else
                {
                    mainscene.SetHelpInfoShow(true, this.helpType);
                }
                break;
        }
    }
}
