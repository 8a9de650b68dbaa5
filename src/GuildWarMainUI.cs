/*
 * Opens the guild war screen by running two loads side by side, the background sprite and the
 * guild war info. Only when both have finished does it show the qualifier panel or the playoffs
 * panel, chosen by GuildWarDataManager.IsQualifier. The isBGOK and isNetOK flags are shared by the
 * two callbacks, so whichever finishes last carries out LoadInfo's work.
 */
using UnityEngine;

public class GuildWarMainUI : UIBase {

    public UIBackground uiBG;
    public UIPlayoffsInfo uiPlayoffsInfo;
    public UIQualifierInfo uiQualifierInfo;
    public GameObject btnBack;

    public GameObject mainBtnShow;

    public bool isOpen {
        get {
            if (uiQualifierInfo.activeSelf || uiPlayoffsInfo.activeSelf)
                return true;
            return false;
        }
    }

    protected override void Awake()
    {
        UIEventListener.Get(btnBack).onClick = OnBack;
        base.Awake();
    }

    bool isBGOK = false;
    bool isNetOK = false;
    protected override void OnTryOpen (object[] objs, opencallback callback)
    {
        uiQualifierInfo.SetShow(false);
        uiPlayoffsInfo.SetShow(false);
        isBGOK = false; isNetOK = false;
        uiBG.LoadDynamicSprite(MonoMainScene.mono, () =>
        {
            isBGOK = true;
            LoadInfo(callback);
        });
        UIAlter.Open();
        // On failure the load-fail alert is shown and isNetOK stays false, so the open never
        // completes.
        GuildWarDataManager.GetGuildWarInfo((isfinish) => {
            if (isfinish)
            {
                UIAlter.Close();
                isNetOK = true;
                LoadInfo(callback);
            }
            else
                UIAlter.Open(UIAlter.AlterType.LoadFail);
        });
    }

    /// <summary>
    /// Proceeds only once both flags are set, and clears them first so the panel is not opened
    /// twice. The screen's own open completes only after the chosen sub-panel has opened.
    /// </summary>
    public void LoadInfo(opencallback callback)
    {
        if (isBGOK && isNetOK)
        {
            isBGOK = false;isNetOK = false;
            MonoMainScene.GetNowScene<MonoMainScene>().PlaySound("Sound-Babel");
            if (GuildWarDataManager.IsQualifier)
                uiQualifierInfo.TryOpen(new object[1], (ui) => {
                    uiQualifierInfo.SetShow(true);
                    base.OnTryOpen(null, callback);
                });
            else
                uiPlayoffsInfo.TryOpen(new object[1], (ui) => {
                    uiPlayoffsInfo.SetShow(true);
                    base.OnTryOpen(null, callback);
                });
        }
    }

    void OnBack(GameObject obj)
    {
        Global.GetInstance().gamewindowstate = GameWindowState.GuildMap;
    }

    #region  override
    public override void SetShow(bool bshow)
    {
        base.SetShow(bshow);
        if (!bshow)
        {
            uiPlayoffsInfo.SetShow(bshow);
            uiQualifierInfo.SetShow(bshow);
        }
    }
    public void SetMainBtnShow(bool bshow)
    {
        mainBtnShow.SetActive(bshow);
    }
    #endregion
}
