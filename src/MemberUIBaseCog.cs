/*
 * Tab bar for the member window. Each of the three buttons reports its panel state through
 * onClick, and Refresh marks which tab is active.
 */
using UnityEngine;

public class MemberUIBaseCog : MonoBehaviour 
{
    public GameObject btnMemberList;
    public GameObject btnMemberMovement;
    public GameObject btnRequestList;
    public GameObject markMemberList;
    public GameObject markMemberMovement;
    public GameObject markRequestList;

    public delegate void OnClick(MemberDlgShowState state);
    public OnClick onClick;

    protected void Awake()
    {
        // Clicks are ignored while no onClick is assigned.
        UIEventListener.Get(btnMemberList).onClick = (go) => { if (onClick != null) onClick(MemberDlgShowState.MemberList);};
        UIEventListener.Get(btnMemberMovement).onClick = (go) => { if (onClick != null) onClick(MemberDlgShowState.MemberMovement);};
        UIEventListener.Get(btnRequestList).onClick = (go) => { if (onClick != null) onClick(MemberDlgShowState.RequestList);};
    }

    public void Refresh(MemberDlgShowState state)
    {
        RefreshBtn(state);
    }

    void RefreshBtn(MemberDlgShowState state)
    { 
       // The active state's button is hidden and its mark shown, so the current tab cannot be
       // clicked again. The other two buttons stay visible and clickable.
       btnMemberList.SetActive(state!=MemberDlgShowState.MemberList);
       btnMemberMovement.SetActive(state != MemberDlgShowState.MemberMovement);
       btnRequestList.SetActive(state != MemberDlgShowState.RequestList);

       markMemberList.SetActive(state == MemberDlgShowState.MemberList);
       markMemberMovement.SetActive(state == MemberDlgShowState.MemberMovement);
       markRequestList.SetActive(state == MemberDlgShowState.RequestList);
    }
}
