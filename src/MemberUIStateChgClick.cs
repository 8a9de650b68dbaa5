/*
 * Switches the member window to the configured panel state when clicked.
 */
using UnityEngine;

public class MemberUIStateChgClick : MonoBehaviour 
{
    public MemberDlgShowState btntype;
    public MemberMainUI mainui;

    void OnClick()
    {
        mainui.dlgstate = btntype;
        mainui.Refresh();
    }
}
