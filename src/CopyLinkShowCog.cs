/*
 * Shows one source level row in a detail panel and jumps to that level when its link button is
 * clicked. A click first closes the raid account UI if it is open. It loads the user's copy data
 * if no chapter is selected yet, and goes no further if that load fails. If the copy window is
 * already open, it switches chapters in place and refreshes that window. Otherwise it sets the
 * selected copy, last level and pending dialog in the global state and changes the window state to
 * Copy.
 */
using UnityEngine;

public class CopyLinkShowCog : MonoBehaviour
{
    /// <summary>
    /// Panel holding this row; it is hidden when the jump happens.
    /// </summary>
    public UIBase mainUI;
    public UILabel copyName;
    public GameObject linkBtn;

    CopyLevelData _copyLevelData;

    void Awake()
    {
        UIEventListener.Get(linkBtn).onClick = OnLinkCopy;
    }

    void OnLinkCopy(GameObject obj)
    {
        UIRaidAccout uiraid = UIBaseMgr.GetInstance().GetUI("UIRaidAccout") as UIRaidAccout;
        if (uiraid != null)
        {
            InfoUIHelper.CloseRaidAccout(null);
        }
        if (Global.GetInstance().usercopy.selectchapter == null)
        {
            Global.GetInstance().usercopy.LoadUserCopy(this, (bool loadok) =>
                {
                    if (!loadok)
                    {
                        return;
                    }
                    PlayLinkCopy();
                });
        }
        else
        {
            PlayLinkCopy();
        }
    }

    void PlayLinkCopy()
    {
        // Locked levels are reported and not jumped to.
        if (!Global.GetInstance().usercopy.CopyLevelIsOpen(_copyLevelData))
        {
            UIAlter.ShowInfo("该副本还未开启!");
            return;
        }
        GameMainScene mainScene = MonoMainScene.GetNowScene<GameMainScene>();
        if (mainScene == null)
        {
            return;
        }
        //若已经在副本界面需要进行副本跳转
        if (Global.GetInstance().gamewindowstate == GameWindowState.Copy)
        {
            Global.GetInstance().usercopy.lastCopyLevel = _copyLevelData;
            // An alert stays up while the chapter loads; it is closed only on success.
            UIAlter.Open();
            mainScene.copyui.SetCopy(_copyLevelData.father, (bool loadok) =>
                {
                    if (loadok)
                    {
                        UIAlter.Close();
                        mainScene.CloseMainUI();
                        mainUI.SetShow(false);
                        mainScene.copyui.ResetPos();
                        mainScene.copyui.levelanchor.RefreshPos();
                        mainScene.copyui.Refresh();
                        mainScene.SetCopyLevelInfoUIShow(true);
                        // Hides the card info from UITips after the jump.
                        InfoUIHelper.GetUITips().SetCardInfoShow(false);
                    }
                    else
                    {
                        UIAlter.ShowInfo("追踪失败,请重新尝试");
                    }
                });
            return;
        }
        else
        {
            mainScene.CloseMainUI();
            mainUI.SetShow(false);
            Global.GetInstance().usercopy.selectcopy = _copyLevelData.father;
            Global.GetInstance().usercopy.lastCopyLevel = _copyLevelData;
            // The level info dialog opens from needOpenDlg once the Copy window state takes
            // effect.
            Global.GetInstance().needOpenDlg = NeedOpenDlg.CopyLevelInfo;
            Global.GetInstance().gamewindowstate = GameWindowState.Copy;
        }
    }

    /// <summary>
    /// Stores the level and redraws the name at once; RefreshCopyLink calls this on each clone.
    /// </summary>
    public void SetInfo(CopyLevelData copyleveldata)
    {
        _copyLevelData = copyleveldata;
        Refresh();
    }

    void Refresh()
    {
        copyName.text = _copyLevelData.ToCopyName();
    }
}
