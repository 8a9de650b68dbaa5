/*
 * List entry for one copy, filled either from a CopyData with a state or from an ActiveCopyItem,
 * which forces the Active state. Setting copystate restyles the entry at once. Refresh then sets
 * the images and, for active copies, the remaining fight count. Clicking an enterable entry stores
 * it as the selected copy and switches the game window to the copy view.
 */
using UnityEngine;

public class CopyClickCog : UIListItemMove
{
    public UISprite nameText;
    public UISprite bgimg;

    public UILabel stateText;
    public UILabel openLevel;
    public UILabel decSp;

    public UISprite bg;
    public GameObject activeBG;

    private CopyLevelState _copystate;
    private CopyData _copydata;
    private ActiveCopyItem _activeCopy;

    public CopyLevelState copystate{
        get{
            return _copystate;
        }
        set{
            _copystate = value;
            RefreshState();
        }
    }

    /// <summary>
    /// Reads the id of the data set by SetInfo, so SetInfo must run first.
    /// </summary>
    public int CopyID
    {
        get
        {
            return _copydata.nowid;
        }
    }

    private void Start()
    {
    }

    public override void DelThis()
    {
        base.DelThis();
        Destroy(gameObject);
    }

    public void SetInfo(CopyData item, CopyLevelState copystate)
    {
        _copydata = item;
        // The data is stored before the state because the state setter reads _copydata.
        // RefreshState runs before Refresh, so Refresh's text wins where both write.
        this.copystate = copystate;
        Refresh();
    }

    public void SetInfo(ActiveCopyItem item)
    {
        // _activeCopy must be set before copystate, since the Active branches of RefreshState and
        // MakeStateText read it.
        _activeCopy = item;
        _copydata = _activeCopy.Copy;
        copystate = CopyLevelState.Active;
        Refresh();
    }

    private void OnClick()
    {
        // Active copies are enterable only when the player can join and the copy is opening.
        // Either failure shows an alert and stops.
        if (_activeCopy != null)
        {
            if (!_activeCopy.CanJoin)
            {
                UIAlter.ShowInfo("该副本到达" + _activeCopy.Copy.openlevel + "级后开放");
                return;
            }

            if (!_activeCopy.Opening)
            {
                UIAlter.ShowInfo("该副本还未开放");
                return;
            }
        }

        // Lock and None entries do nothing on click.
        if (copystate == CopyLevelState.Now || copystate == CopyLevelState.Clear || copystate == CopyLevelState.Active)
        {
            if (_copydata.nowid == 11)
            {
                GuideMgr.GetInstance().SendGuideMsg("点击江州副本");
            }

            // Both selections are written, so choosing an ordinary copy overwrites any earlier
            // active selection with null.
            Global.GetInstance().usercopy.selectcopy = _copydata;
            Global.GetInstance().usercopy.selectActiveCopy = _activeCopy;
            Global.GetInstance().gamewindowstate = GameWindowState.Copy;
        }
    }

    private void Refresh()
    {
        bgimg.spriteName = "副本图片_" + _copydata.icon;
        bgimg.MakePixelPerfect();

        nameText.spriteName = "副本名称_" + _copydata.copyname;
        nameText.MakePixelPerfect();

        openLevel.text = string.Empty;

        if (activeBG != null)
        {
            activeBG.SetActive(false);
        }

        if (copystate == CopyLevelState.Active)
        {
            if (activeBG != null)
            {
                // The highlight appears only when the server info marks this active copy.
                if (ServerNoteInfo.GetActiveCopy(_activeCopy.CopyID))
                {
                    activeBG.SetActive(true);
                }
            }

            decSp.text = "[FFCC33]挑战次数 [-][EEEEEE]" + _activeCopy.LastFightCount + "[-]";
        }
    }
    
    private void RefreshState()
    {
        // None entries are hidden and keep their previous text and background.
        if (copystate == CopyLevelState.None)
        {
            gameObject.SetActive(false);
            return;
        }

        if (copystate != CopyLevelState.Active)
        {
            decSp.text = string.Empty;
        }

        if (copystate == CopyLevelState.Lock)
        {
            decSp.text = "[FFCC33]" + _copydata.openinfo + "[-]";
        }

        stateText.text = MakeStateText();

        if (copystate == CopyLevelState.Active)
        {
            // Active entries use the first background only when the copy is both opening and
            // joinable; for example, a copy that is opening but not joinable gets the second.
            bg.spriteName = (_activeCopy.Opening && _activeCopy.CanJoin) ? "通用控件_分栏" : "通用控件_分栏蓝";
        }
        else
        {
            bg.spriteName = copystate == CopyLevelState.Lock ? "通用控件_分栏蓝" : "通用控件_分栏";
        }
    }

    private string MakeStateText()
    {
        switch (copystate)
        {
            case CopyLevelState.Clear:
                return "[00FF00]已通关[-]";
            case CopyLevelState.Now:
                return "[00FFFF]新开启[-]";
            case CopyLevelState.Lock:
                return "[FFFF00]未开启[-]";
            case CopyLevelState.Active:
                return _activeCopy.CanJoin ? "[FFFF00]开启时间 [-][EEEEEE]" + _activeCopy.OpenCopyTime + "[-]" : "[FFFF00]未开启[-]";
        }

        return "[FFFF00]未开启[-]";
    }
}
