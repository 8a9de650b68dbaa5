/*
 * Hosts three member panels: the member list, the movement log and the join requests. _dlgstate
 * picks the panel. RefreshDlg hides the other two and asks the chosen one to load; its load
 * callback shows it, fires the window's own open callback once and updates the tab buttons at
 * frame end. The request badge is refreshed on each switch and on the global new-state event while
 * enabled.
 */
using UnityEngine;

public class MemberMainUI : UIBase
{
    public MemberUIBaseCog baseMemberDlg;
    public MemberListShowUI memberListDlg;
    public MemberMovementUI memberMovementDlg;
    public MemberRequestUI requestDlg;
    public GameObject titleRequest;
    public GameObject newStateShow;

    private MemberDlgShowState _dlgstate;
    /// <summary>
    /// The open callback is held until the first panel finishes loading, then cleared so later
    /// panel switches do not fire it again.
    /// </summary>
    private UIBase.opencallback callback;

    public MemberDlgShowState dlgstate
    {
        get { return _dlgstate; }
        set
        {
            // Setting the same value leaves the state untouched, and Refresh must still be called
            // to change panels.
            if (_dlgstate == value)
                return;
            _dlgstate = value; 
        }
    }

    protected override void Awake()
    {
        base.Awake();
    }

    void Start()
    { }

    protected override void OnEnable()
    {
        base.OnEnable();
        titleRequest.SetActive(MemberRuleHelper.CanDo(Global.GetInstance().userGuild.guildJob,Rule_Key.ApplyMember));
        // Subscribed here and removed in OnDisable, so the handler runs only while the window is
        // enabled.
        Global.GetInstance().Event_NewStateUpdate.add(OnRefreshState);
    }
    protected override void OnDisable()
    {
        base.OnDisable();
        Global.GetInstance().Event_NewStateUpdate.remove(OnRefreshState);
    }
    void OnRefreshState(object obj)
    {
        newStateShow.SetActive(NewStateMgr.GetInstance().HasNewState(E_NewState_Type.GuildApply));
    }
    protected override void OnTryOpen(object[] objs, opencallback callback)
    {
        // A tab click drops any pending open callback before switching, so only the initial open
        // reports back.
        baseMemberDlg.onClick = (state) => { this.callback = null; _dlgstate = state; Refresh(); };
        this.callback = callback;
        _dlgstate = MemberDlgShowState.MemberList;
        Refresh();
    }
    public override void SetShow(bool bshow)
    {
        gameObject.SetActive(bshow);
        if (!bshow)
        {
            memberListDlg.SetShow(false);
            memberMovementDlg.SetShow(false);
            requestDlg.SetShow(false);
        }
        else
            memberListDlg.SetShow(true);
    }

    public void Refresh()
    {
        RefreshDlg();
    }
    void RefreshDlg()
    {
        newStateShow.SetActive(NewStateMgr.GetInstance().HasNewState(E_NewState_Type.GuildApply));
        switch (_dlgstate)
        { 
            case MemberDlgShowState.MemberList:
                
                memberMovementDlg.SetShow(false);
                requestDlg.SetShow(false);
                memberListDlg.TryOpen(new object[1], OnTryOpen);
                break;
            case MemberDlgShowState.MemberMovement:
                memberListDlg.SetShow(false);
                requestDlg.SetShow(false);
                memberMovementDlg.TryOpen(new object[1], OnTryOpen);
                break;
            case MemberDlgShowState.RequestList:
                // The request panel hides the other two only after its data has loaded.
                requestDlg.TryOpen(new object[1], (ui)=>{ OnTryOpen(ui);
                memberListDlg.SetShow(false);
                memberMovementDlg.SetShow(false); });
                break;
        }
    }
    System.Collections.IEnumerator OnUpdateActiveList()
    {
        // The tab buttons are updated at the end of the frame in which the panel was shown.
        yield return new WaitForEndOfFrame();
        baseMemberDlg.Refresh(_dlgstate);
    }
    /// <summary>
    /// Load callback shared by all three panels, separate from the OnTryOpen override above.
    /// </summary>
    void OnTryOpen(UIBase ui)
    {
        ui.SetShow(true);
        if (callback != null)
        {
            base.OnTryOpen(null, callback);
            callback = null;
        }
        StartCoroutine(OnUpdateActiveList());
    }
    public bool isOpen
    {
        get 
        {
            if (memberListDlg.activeSelf || memberMovementDlg.activeSelf || requestDlg.activeSelf)
                return true;
            return false; 
        }
    }

}
