/*
 * Button handler that switches the shop window to its configured state and rebuilds it.
 */
using UnityEngine;

public class GoldShopStateChgClick : MonoBehaviour
{
    public GoldShopDlgShowState btntype;
    public GoldShopMainUI mainui;

    void OnClick()
    {
        mainui.dlgstate = btntype;
        mainui.InitDlg();
    }
}
